/*
 * Supplies Vector2 blend values of the kind CardAnimator writes to its Animator as the X and Y
 * floats. Field, deal and put values come from fixed tables keyed by slot index, and by player as
 * well for deal and put. Stock values are computed from the line and index instead. Any player or
 * slot outside the tables yields Vector2.zero rather than an error.
 */
using UnityEngine;

namespace Fensalix.BoardGame.Animals.View
{
    public static class CardAnimationTaskUtil
    {
        /// <summary>
        /// Slots 0 to 3 are spaced about 0.23256 apart in x on a shared y of -0.1579, e.g. slot 1 =
        /// -0.39535 + 0.23256 = -0.16279.
        /// </summary>
        public static Vector2 GetFieldBlendParam(int index)
        {
            return index switch
            {
                0 => new Vector2(-0.39535f, -0.1579f),
                1 => new Vector2(-0.16279f, -0.1579f),
                2 => new Vector2(0.06977f, -0.1579f),
                3 => new Vector2(0.30233f, -0.1579f),
                _ => Vector2.zero
            };
        }

        /// <summary>
        /// Player 0 runs in increasing x, in steps of about 0.23, on y -0.52333. Player 1 starts at
        /// x 0 and runs in decreasing x, in steps of about 0.17, on y 0.3193. An unknown player or
        /// index gives zero.
        /// </summary>
        public static Vector2 GetDealBlendParam(int playerIndex, int index)
        {
            return playerIndex switch
            {
                0 => index switch
                {
                    0 => new Vector2(-0.11279f, -0.52333f),
                    1 => new Vector2(0.11977f, -0.52333f),
                    2 => new Vector2(0.35233f, -0.52333f),
                    3 => new Vector2(0.58233f, -0.52333f),
                    _ => Vector2.zero
                },
                1 => index switch
                {
                    0 => new Vector2(-0.0f, 0.3193f),
                    1 => new Vector2(-0.16279f, 0.3193f),
                    2 => new Vector2(-0.33721f, 0.3193f),
                    3 => new Vector2(-0.51163f, 0.3193f),
                    _ => Vector2.zero
                },
                _ => Vector2.zero
            };
        }

        /// <summary>
        /// Each player-0 x is the matching field slot's x plus 0.05 (slot 0: -0.39535 + 0.05 =
        /// -0.34535), and each player-1 x is the field x minus 0.05. The y value separates the two
        /// players.
        /// </summary>
        public static Vector2 GetPutBlendParam(int playerIndex, int index)
        {
            return playerIndex switch
            {
                0 => index switch
                {
                    0 => new Vector2(-0.34535f, -0.52333f),
                    1 => new Vector2(-0.11279f, -0.52333f),
                    2 => new Vector2(0.11977f, -0.52333f),
                    3 => new Vector2(0.35233f, -0.52333f),
                    _ => Vector2.zero
                },
                1 => index switch
                {
                    0 => new Vector2(-0.44535f, 0.20753f),
                    1 => new Vector2(-0.21279f, 0.20753f),
                    2 => new Vector2(0.01977f, 0.20753f),
                    3 => new Vector2(0.25233f, 0.20753f),
                    _ => Vector2.zero
                },
                _ => Vector2.zero
            };
        }

        public static Vector2 GetStockBlendParam(int playerIndex, int stockLine, int stockIndex)
        {
            return playerIndex switch
            {
                0 => new Vector2(-1f + 0.04651f * stockIndex, -1f + 0.38596f * stockLine),
                1 => new Vector2(1f - 0.04651f * stockIndex, 1f - 0.38596f * stockLine),
                _ => Vector2.zero
            };
        }
    }
}
