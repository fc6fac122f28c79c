/*
 * Maps each BoardGameSituation to a fixed camera field of view, position and rotation, and applies
 * all three to an ICamera in one call. ChangeCameraState reads the three lookup methods. It adds
 * an optional offset to the position only, then passes each value to the camera with the same
 * duration. The lookups are pure switches, and any value outside the listed cases falls back to
 * the Neutral values.
 */
using Cysharp.Threading.Tasks;
using HeavisideCreations.Graphics.Camera;
using UnityEngine;

namespace Fensalix.BoardGame.Animals.View
{
    public static class CameraUtil
    {
        /// <summary>
        /// The FoV and position changes are started but not awaited. The returned task is the
        /// rotation change's task, so awaiting it waits on the rotation alone. With the default
        /// duration, each of the three calls receives 0.
        /// </summary>
        public static UniTask ChangeCameraState(ICamera camera, BoardGameSituation situation, float duration = 0f, Vector3 positionOffset = default)
        {
            camera.ChangeFov(GetBoardGameCameraFoV(situation), duration);
            // positionOffset shifts only the looked-up position. FoV and rotation ignore it, and
            // the default offset is the zero vector.
            camera.ChangePosition(GetBoardGameCameraPosition(situation) + positionOffset, duration);
            return camera.ChangeRotation(GetBoardGameCameraRotation(situation), duration);
        }

        public static float GetBoardGameCameraFoV(BoardGameSituation situation)
        {
            // FocusHand narrows to 34 from Neutral's 44, and the three stock situations share 10.
            // FocusField is the only wider value, at 46.
            return situation switch
            {
                BoardGameSituation.Neutral => 44f,
                BoardGameSituation.FocusHand => 34f,
                BoardGameSituation.FocusField => 46f,
                BoardGameSituation.FocusOppentStock0 => 10f,
                BoardGameSituation.FocusPlayerStock0 => 10f,
                BoardGameSituation.FocusPlayerStock1 => 10f,
                _ => 44f
            };
        }

        public static Vector3 GetBoardGameCameraPosition(BoardGameSituation situation)
        {
            // FocusHand reuses the Neutral position exactly, so switching between those two
            // changes only FoV and the x angle. The stock situations share a height of 1.8 and
            // differ in x and z.
            return situation switch
            {
                BoardGameSituation.Neutral => new Vector3(0.731f, 1.603972f, 0.9378592f),
                BoardGameSituation.FocusHand => new Vector3(0.731f, 1.603972f, 0.9378592f),
                BoardGameSituation.FocusField => new Vector3(0.7f, 1.7f, 0.82f),
                BoardGameSituation.FocusOppentStock0 => new Vector3(0.301f, 1.8f, 0.18f),
                BoardGameSituation.FocusPlayerStock0 => new Vector3(1.101f, 1.8f, 0.75f),
                BoardGameSituation.FocusPlayerStock1 => new Vector3(1.101f, 1.8f, 0.65f),
                _ => new Vector3(0.731f, 1.603972f, 0.9378592f)
            };
        }

        public static Quaternion GetBoardGameCameraRotation(BoardGameSituation situation)
        {
            // Only the x angle varies, from 57 for Neutral up to 88.8 for the three stock
            // situations. The y angle stays at 180 and z at 0 in every case.
            return situation switch
            {
                BoardGameSituation.Neutral => Quaternion.Euler(57.0f, 180.0f, 0.0f),
                BoardGameSituation.FocusHand => Quaternion.Euler(64.5f, 180.0f, 0.0f),
                BoardGameSituation.FocusField => Quaternion.Euler(67.4f, 180.0f, 0.0f),
                BoardGameSituation.FocusOppentStock0 => Quaternion.Euler(88.8f, 180.0f, 0.0f),
                BoardGameSituation.FocusPlayerStock0 => Quaternion.Euler(88.8f, 180.0f, 0.0f),
                BoardGameSituation.FocusPlayerStock1 => Quaternion.Euler(88.8f, 180.0f, 0.0f),
                _ => Quaternion.Euler(57.0f, 180.0f, 0.0f)
            };
        }

        public enum BoardGameSituation
        {
            Neutral,
            FocusHand,
            FocusField,
            FocusOppentStock0,
            FocusPlayerStock0,
            FocusPlayerStock1,
        }
    }
}
