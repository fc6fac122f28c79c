using Fensalix.BoardGame.Animals.Model;
using Fensalix.Character;
using HeavisideCreations.Sts;
using HeavisideCreations.Time;
using System;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>
    /// 盤面ビュー。
    /// </summary>
    public interface ISituationView : IPausable
    {
        /// <summary>
        /// 盤面カードビュー。
        /// </summary>
        ISituationCardView SituationCardView { get; }
        /// <summary>
        /// 盤面スコアビュー。
        /// </summary>
        ISituationScoreView SituationScoreView { get; }
        /// <summary>
        /// リーダースキルビュー。
        /// </summary>
        ILeaderSkillsView LeaderSkillsView { get; }
        /// <summary>
        /// 初期化する。
        /// </summary>
        void InitializeView(ClerkPosition clerkPosition, ICardAnimatorCollection cardAnimatorCollection, Func<ILeaderSkillMaster, IViewModel> getLeaderSkillViewModel);
        /// <summary>
        /// 後始末をする。
        /// </summary>
        void FinalizeView();
    }
}
