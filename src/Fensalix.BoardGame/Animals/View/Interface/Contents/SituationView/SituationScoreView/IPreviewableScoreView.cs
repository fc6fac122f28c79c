namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>
    /// プレビュー可能なスコアのビュー。
    /// </summary>
    public interface IPreviewableScoreView
    {
        /// <summary>
        /// プレビューのスコアを設定します。
        /// </summary>
        /// <param name="score">スコア。</param>
        void SetPreviewScore(int score);
        /// <summary>
        /// プレビュー中のスコアをリセットし、スコアを表示する状態にします。
        /// </summary>
        void ResetPreview();
    }
}
