/*
 * ICardView exposes a card's locators and selection flags; its LocatorBinder is what animators
 * bind to anchors. ICardViewCollection creates, finds and disposes views per card model.
 */
using Fensalix.BoardGame.Animals.Model;
using HeavisideCreations.Graphics.Locator;

namespace Fensalix.BoardGame.Animals.View
{
    public interface ICardView
    {
        ILocator InstructionLocator { get; }
        ILocatorBinder LocatorBinder { get; }

        void SetIsSelected(bool isSelected, bool isHand);
        void SetIsSelectable(bool isSelectable);
    }

    public interface ICardViewCollection
    {
        ICardView CreateCardView(ICardModel cardModel);
        ICardView GetCardView(ICardModel cardModel);
        void DisposeCardView(ICardModel cardModel);
    }
}
