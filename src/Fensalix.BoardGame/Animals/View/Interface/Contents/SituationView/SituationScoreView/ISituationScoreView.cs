using Fensalix.BoardGame.Animals.Model;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>
    /// 盤面スコアビュー。
    /// </summary>
    public interface ISituationScoreView
    {
        /// <summary>
        /// プレビュー可能なスコアビュー（自分）。
        /// </summary>
        IPreviewableScoreView SelfPreviewableScoreView { get; }
        /// <summary>
        /// スコアを設定します。
        /// </summary>
        /// <param name="progressingScore">プレイ中のスコア。</param>
        /// <param name="stockedScore">ストックされているスコア。</param>
        void SetScore(ISituationScore progressingScore, ISituationScore stockedScore);
    }
}
