using System.Collections.Generic;
using HeavisideCreations.Graphics.Locator;
using UnityEngine;

namespace Fensalix.Prop
{
    /// <summary>
    /// カードプロップのコレクション。
    /// </summary>
    public interface ICardCollection
    {
        Transform Transform { get; }
        /// <summary>
        /// 指定の種類のカードを生成します。
        /// </summary>
        /// <param name="id">カードの ID。</param>
        /// <param name="type">カードの種類。</param>
        ICard CreateCard(int id, int type);
        /// <summary>
        /// カードを破棄します。
        /// </summary>
        void DisposeCard(int id);
        /// <summary>
        /// 全てのカードを破棄します。
        /// </summary>
        void Clear();
    }

    /// <summary>
    /// カードプロップ。
    /// </summary>
    public interface ICard
    {
        /// <summary>
        /// カード上のロケータ（"Instruction"）。
        /// </summary>
        IReadOnlyDictionary<string, ILocator> Locators { get; }
        /// <summary>
        /// カードのロケータバインダー（"" はカード全体）。
        /// </summary>
        IReadOnlyDictionary<string, ILocatorBinder> LocatorBinders { get; }
        void SetIsSelectable(bool isSelectable);
        void SetIsSelected(bool isSelected, bool isHand);
    }
}
