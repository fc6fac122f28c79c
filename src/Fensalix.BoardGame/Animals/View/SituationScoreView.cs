/*
 * Shows self and opponent scores as two chip piles drawn from one shared ChipCollection prop,
 * which is cleared in InitializeView. Both piles are placed relative to this object's position,
 * which Awake caches before InitializeView reads it.
 */
using Fensalix.BoardGame.Animals.Model;
using HeavisideCreations;
using Fensalix.Prop;
using UnityEngine;

namespace Fensalix.BoardGame.Animals.View
{
    internal class SituationScoreView : MonoBehaviourEx, ISituationScoreView
    {
        private IScoreView m_SelfScoreView;
        private IScoreView m_OpponentScoreView;

        public IPreviewableScoreView SelfPreviewableScoreView { get; private set; }

        private Transform _transform;

        private void Awake()
        {
            _transform = transform;
        }

        public void InitializeView()
        {
            var chipCollection = ServiceLocator.Resolve<IPropCollection>().GetProp<IChipCollection>("ChipCollection");
            chipCollection.Clear();

            // The self pile grows toward -x and +z, the opponent's toward +x and -z; both step
            // 0.035 per chip column and row.
            var selfScoreView = new ScoreChipsView(chipCollection, new Vector3(0.62f, 1f, 0.68f) + _transform.position, new Vector3(-0.035f, 0, 0.035f));
            m_SelfScoreView = selfScoreView;
            SelfPreviewableScoreView = selfScoreView;
            m_OpponentScoreView = new ScoreChipsView(chipCollection, new Vector3(0.922f, 1f, 0.2f) + _transform.position, new Vector3(0.035f, 0, -0.035f));
        }

        public void FinalizeView()
        {
        }

        public void SetScore(ISituationScore progressingScore, ISituationScore stockedScore)
        {
            // Player 0 is self and player 1 is the opponent. Stocked points set the fixed chips,
            // and progressing points set the total shown.
            m_SelfScoreView.SetScore(stockedScore.PlayerScoreList[0].Point, progressingScore.PlayerScoreList[0].Point);
            m_OpponentScoreView.SetScore(stockedScore.PlayerScoreList[1].Point, progressingScore.PlayerScoreList[1].Point);
        }
    }
}
