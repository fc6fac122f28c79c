namespace Fensalix.Prop
{
    /// <summary>
    /// プロップのコレクション。
    /// </summary>
    public interface IPropCollection
    {
        /// <summary>
        /// 名前でプロップを取得します。
        /// </summary>
        /// <param name="name">プロップのオブジェクト名。</param>
        T GetProp<T>(string name);
    }
}
