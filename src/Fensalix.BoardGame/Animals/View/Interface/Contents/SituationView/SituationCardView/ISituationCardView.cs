using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Graphics.Locator;
using HeavisideCreations.Time;
using System.Collections.Generic;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>
    /// 盤面カード領域ビュー。
    /// </summary>
    public interface ISituationCardView : IPausable
    {
        /// <summary>
        /// カードビューのコレクション。
        /// </summary>
        ICardViewCollection CardViewCollection { get; }
        /// <summary>
        /// ストックビューのリスト。
        /// </summary>
        IReadOnlyList<IStockView> StockViews { get; }
        /// <summary>
        /// カードのアニメーション。
        /// </summary>
        /// <param name="playerIndex">プレイヤーの添え字。</param>
        /// <returns>アニメーション。</returns>
        ICardAnimator GetCardAnimator(int playerIndex);
        /// <summary>
        /// 手札からストックへ行く際のアニメーションを再生します。
        /// </summary>
        /// <param name="playerIndex">プレイヤーの添え字。</param>
        /// <param name="cardLines">カードの列をさします添え字とロケータバインダーのリスト。</param>
        /// <param name="cancellationToken">キャンセル処理適用。</param>
        UniTask PlayHandToStockAnimation(int playerIndex, ILookup<int, (int index, ILocatorBinder binder)> cardLines, CancellationToken cancellationToken = default);
        /// <summary>
        /// カードのアニメーション。
        /// </summary>
        /// <param name="playerIndex">プレイヤーの添え字。</param>
        /// <returns>アニメーション。</returns>
        [System.Obsolete("将来的に全てプレイヤーの手のアニメーションに統合予定")]
        ICardAnimator GetCardAnimator_Old(int playerIndex);
    }
}
