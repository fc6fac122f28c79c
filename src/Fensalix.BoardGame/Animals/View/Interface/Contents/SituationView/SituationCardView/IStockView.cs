using Fensalix.BoardGame.Animals.Model;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>
    /// ストックのビュー。
    /// </summary>
    public interface IStockView
    {
        /// <summary>
        /// 現在のカード積加数。
        /// </summary>
        int CurrentCount { get; }
        /// <summary>
        /// 指定のカードを追加する。
        /// </summary>
        /// <param name="cardModel">カードモデル。</param>
        /// <param name="lineIndex">積載された列のインデックス。</param>
        /// <param name="index">追加された列での添え字。</param>
        void AddCard(ICardModel cardModel, out int lineIndex, out int index);
    }
}
