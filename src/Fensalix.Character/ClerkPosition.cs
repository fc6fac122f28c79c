namespace Fensalix.Character
{
    /// <summary>
    /// 店員の位置。
    /// </summary>
    public enum ClerkPosition
    {
        Self,
        Opponent,
    }
}
