using UnityEngine;

namespace Fensalix.Prop
{
    /// <summary>
    /// チッププロップのコレクション。
    /// </summary>
    public interface IChipCollection
    {
        /// <summary>
        /// チップを生成します。
        /// </summary>
        IChip CreateChip();
        /// <summary>
        /// 全てのチップを破棄します。
        /// </summary>
        void Clear();
    }

    /// <summary>
    /// チッププロップ。
    /// </summary>
    public interface IChip
    {
        Transform Transform { get; }
        /// <summary>
        /// チップの種類を設定します。Disable は非表示。
        /// </summary>
        void SetType(ChipType type);
    }

    /// <summary>
    /// チップの種類。
    /// </summary>
    public enum ChipType
    {
        Fix,
        Progress,
        Preview,
        Temporary,
        Disable,
    }
}
