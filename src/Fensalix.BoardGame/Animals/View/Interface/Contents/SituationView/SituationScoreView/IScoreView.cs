namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>
    /// スコアのビュー。
    /// </summary>
    public interface IScoreView
    {
        /// <summary>
        /// スコアを設定します。
        /// </summary>
        /// <param name="stockScore">裏に積まれた分のスコア。</param>
        /// <param name="actualScore">まだ見えている表のスコア。</param>
        void SetScore(int stockScore, int actualScore);
    }
}
