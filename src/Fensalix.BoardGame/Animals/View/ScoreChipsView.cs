/*
 * Displays a score as a pile of chips taken from a shared chip collection. SetScore,
 * SetPreviewScore and ResetPreview each recolour the whole pile through Refresh. Refresh gives
 * every chip a type based on the stocked, actual and preview counts, then disables the surplus.
 * Chips are created lazily, never released, and keep the jittered grid position they received when
 * created.
 */
using Fensalix.Prop;
using System.Collections.Generic;
using UnityEngine;

namespace Fensalix.BoardGame.Animals.View
{
    internal sealed class ScoreChipsView : IScoreView, IPreviewableScoreView
    {
        private int m_StockScore;
        private int m_ActualScore;
        private readonly IChipCollection m_ChipCollection;
        private readonly Vector3 m_AnchorPosition;
        private readonly Vector3 m_PositionOffset;

        /// <summary>
        /// -1 means no preview; any value of 0 or more is an active preview.
        /// </summary>
        private int m_PreviewScore = -1;

        private List<IChip> m_Chips = new List<IChip>();

        public ScoreChipsView(IChipCollection chipCollection, Vector3 anchorPosition, Vector3 positionOffset)
        {
            m_ChipCollection = chipCollection;
            m_AnchorPosition = anchorPosition;
            m_PositionOffset = positionOffset;
        }

        public void SetScore(int stockScore, int actualScore)
        {
            m_StockScore = stockScore;
            m_ActualScore = actualScore;

            Refresh();
        }

        public void SetPreviewScore(int score)
        {
            m_PreviewScore = score;
            Refresh();
        }

        public void ResetPreview()
        {
            m_PreviewScore = -1;
            Refresh();
        }

        /// <summary>
        /// Example with stock 2, actual 4, preview 6: chips 0–1 are Fix, 2–3 Progress, 4–5
        /// Temporary, and later ones Disable. With preview 3 instead: 0–1 Fix, 2 Progress, 3
        /// Preview. Preview takes precedence over Fix, so preview 1 makes chip 1 Preview even
        /// though it is stocked.
        /// </summary>
        private void Refresh()
        {
            int i = 0;
            for (; i < m_ActualScore; i++)
            {
                var chip = GetOrCreateView(i);
                if (m_PreviewScore >= 0 && i >= m_PreviewScore)
                {
                    chip.SetType(ChipType.Preview);
                }
                else if (i < m_StockScore)
                {
                    chip.SetType(ChipType.Fix);
                }
                else
                {
                    chip.SetType(ChipType.Progress);
                }
            }

            // Runs only when the preview exceeds the actual score; with no preview (-1) it is
            // skipped.
            for (; i < m_PreviewScore; i++)
            {
                var chip = GetOrCreateView(i);
                chip.SetType(ChipType.Temporary);
            }

            HideUnusedChips(i);
        }

        private IChip GetOrCreateView(int index)
        {
            // Creates chips for every missing index up to the requested one, so the list never has
            // gaps.
            while (m_Chips.Count <= index)
            {
                var chip = m_ChipCollection.CreateChip();
                chip.Transform.localPosition = GetRandomizedPosition(index);
                m_Chips.Add(chip);
            }

            return m_Chips[index];
        }

        private void HideUnusedChips(int usingCount)
        {
            for (int i = usingCount; i < m_Chips.Count; i++)
            {
                m_Chips[i].SetType(ChipType.Disable);
            }
        }

        /// <summary>
        /// Lays chips out in rows of five: index 7 gives column 2, row 1, each step scaled by
        /// positionOffset. The position is then jittered by up to 0.005 in a random direction on
        /// the XZ plane, and the height stays at the anchor's y.
        /// </summary>
        private Vector3 GetRandomizedPosition(int index)
        {
            const float maxRandomRadius = 0.005f;
            int divX = index % 5;
            int divZ = index / 5;
            float randomRadius = Random.Range(0f, maxRandomRadius);
            float randomAngle = Random.Range(0, Mathf.PI * 2f);

            return new Vector3(
                m_AnchorPosition.x + m_PositionOffset.x * divX + randomRadius * Mathf.Cos(randomAngle),
                m_AnchorPosition.y,
                m_AnchorPosition.z + m_PositionOffset.z * divZ + randomRadius * Mathf.Sin(randomAngle));
        }
    }
}
