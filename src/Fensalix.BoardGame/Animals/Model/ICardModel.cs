/*
 * Card model types: CardModel pairs a card's index with its master, and CardMaster holds only the
 * card's type. Both are immutable, with every value fixed by the constructor, and the interfaces
 * expose getters only, so callers cannot change a card once it is made.
 */
namespace Fensalix.BoardGame.Animals.Model
{
    /// <summary>
    /// カードのモデル。
    /// </summary>
    public interface ICardModel
    {
        /// <summary>
        /// カードの添え字。
        /// </summary>
        int Index { get; }
        /// <summary>
        /// カードのマスター。
        /// </summary>
        ICardMaster Master { get; }
    }

    /// <summary>
    /// カードのマスター。
    /// </summary>
    public interface ICardMaster
    {
        /// <summary>
        /// カードの種類。
        /// </summary>
        int Type { get; }
    }

    public sealed class CardModel : ICardModel
    {
        public CardModel(int index, ICardMaster master)
        {
            Index = index;
            Master = master;
        }

        public int Index { get; }
        public ICardMaster Master { get; }
    }

    public sealed class CardMaster : ICardMaster
    {
        public CardMaster(int type)
        {
            Type = type;
        }

        public int Type { get; }
    }
}
