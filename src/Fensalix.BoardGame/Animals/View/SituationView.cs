/*
 * Composes the card, score and leader-skill views of one situation and calls their initialize and
 * finalize methods in a fixed order.
 */
using System;
using Fensalix.BoardGame.Animals.Model;
using HeavisideCreations.Sts;
using Fensalix.Character;
using UniRx;
using UnityEngine;
using HeavisideCreations.Time;

namespace Fensalix.BoardGame.Animals.View
{
    internal class SituationView : PausableBehaviour, ISituationView
    {
        [SerializeField] private SituationCardView m_SituationCardView = default;
        [SerializeField] private SituationScoreView m_SituationScoreView = default;
        [SerializeField] private LeaderSkillsView m_LeaderSkillsView = default;

        public ISituationCardView SituationCardView => m_SituationCardView;

        public ISituationScoreView SituationScoreView => m_SituationScoreView;

        public ILeaderSkillsView LeaderSkillsView => m_LeaderSkillsView;

        public void InitializeView(ClerkPosition clerkPosition, ICardAnimatorCollection cardAnimatorCollection, Func<ILeaderSkillMaster, IViewModel> getLeaderSkillViewModel)
        {
            // The opponent side sits at the origin; any other ClerkPosition shifts the situation
            // by -0.965 on x. This runs before the subviews initialize, because SituationCardView
            // and SituationScoreView read their transform positions during InitializeView.
            if (clerkPosition == ClerkPosition.Opponent)
            {
                transform.position = Vector3.zero;
            }
            else
            {
                transform.position = new Vector3(-0.965f, 0, 0);
            }

            m_SituationCardView.InitializeView(cardAnimatorCollection);

            m_SituationScoreView.InitializeView();
            m_LeaderSkillsView.InitializeView(getLeaderSkillViewModel);

            // Subscribed only after the card view is initialized; AddTo ends the subscription when
            // this object is destroyed.
            this.Subscribe(m_SituationCardView)
                .AddTo(this);
        }

        public void FinalizeView()
        {
            m_SituationCardView.FinalizeView();
            m_SituationScoreView.FinalizeView();
            m_LeaderSkillsView.FinalizeView();
        }
    }
}
