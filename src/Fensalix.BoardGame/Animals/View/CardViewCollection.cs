/*
 * Creates, finds and releases card views keyed by each card model's Index. Creation asks the
 * ICardCollection for a prop of the model's master type and wraps it in a CardView. Disposal
 * removes the view and asks the collection to dispose the prop with the same index.
 */
using System;
using System.Collections.Generic;
using Fensalix.BoardGame.Animals.Model;
using Fensalix.Prop;

namespace Fensalix.BoardGame.Animals.View
{
    internal sealed class CardViewCollection : ICardViewCollection, IDisposable
    {
        private readonly ICardCollection m_CardCollection;
        private Dictionary<int, CardView> m_CardViewDictionary = new Dictionary<int, CardView>();

        public CardViewCollection(ICardCollection cardCollection)
        {
            m_CardCollection = cardCollection;
        }

        public ICardView CreateCardView(ICardModel cardModel)
        {
            var id = cardModel.Index;
            var cardProp = m_CardCollection.CreateCard(id, cardModel.Master.Type);
            var cardView = new CardView(cardProp);
            // An Index already present makes Add throw.
            m_CardViewDictionary.Add(id, cardView);

            return cardView;
        }

        public ICardView GetCardView(ICardModel cardModel)
        {
            // Returns null for an index that has no view.
            m_CardViewDictionary.TryGetValue(cardModel.Index, out var cardView);
            return cardView;
        }

        public void DisposeCardView(ICardModel cardModel)
        {
            var id = cardModel.Index;
            m_CardViewDictionary.Remove(id);
            m_CardCollection.DisposeCard(id);
        }

        public void Dispose()
        {
            // Only empties the map; props are not released here.
            m_CardViewDictionary.Clear();
        }
    }
}
