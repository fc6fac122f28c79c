/*
 * Wraps a card prop for the board-game view. It forwards selection state to the prop and exposes
 * the prop's instruction locator and one of its locator binders.
 */
using HeavisideCreations.Graphics.Locator;
using Fensalix.BoardGame.Animals.Model;
using Fensalix.Prop;

namespace Fensalix.BoardGame.Animals.View
{
    internal class CardView : ICardView
    {
        private readonly ICard m_CardProp;

        public CardView(ICard cardProp)
        {
            m_CardProp = cardProp;
            // Both values are read once here and cached in the properties below.
            InstructionLocator = cardProp.Locators["Instruction"];
            LocatorBinder = cardProp.LocatorBinders[""];
        }
        
        public void SetIsSelectable(bool isSelectable)
        {
            m_CardProp.SetIsSelectable(isSelectable);
        }

        public void SetIsSelected(bool isSelected, bool isHand)
        {
            m_CardProp.SetIsSelected(isSelected, isHand);
        }

        public ILocator InstructionLocator { get; }
        public ILocatorBinder LocatorBinder { get; }

    }
}
