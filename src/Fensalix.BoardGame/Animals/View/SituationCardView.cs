/*
 * Hosts the card side of one situation: the card view collection built on the shared
 * CardCollection prop, two stock views, and the card animators. InitializeView must run before
 * CardViewCollection or StockViews are used; it clears the prop and moves it to this object's
 * position. PlayHandToStockAnimation moves already-bound cards onto stock positions line by line.
 * After an initial wait it walks the lines in ascending key order, waiting in proportion to the
 * gap between keys, then unbinds each card and matches it to a position computed by a private
 * locator. StockView assigns incoming cards to lines by card type.
 */
using Fensalix.BoardGame.Animals.Model;
using Fensalix.Prop;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Graphics.Locator;
using HeavisideCreations.Time;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UniRx;
using UnityEngine;

namespace Fensalix.BoardGame.Animals.View
{
    internal sealed class SituationCardView : PausableBehaviour, ISituationCardView
    {
        [SerializeField] private GameObject[] m_CardAnimatorObjects_Old = default;

        private ICardAnimator[] m_CardAnimators_Old;
        private ICardAnimatorCollection m_CardAnimatorCollection;

        private CardViewCollection m_CardViewCollection;
        private StockView[] m_StockViews;

        private Transform _transform;

        const float c_HandToStockBeforeWait = 1.4f;
        const float c_HandToStockIntervalWait = 0.1f;

        public ICardAnimator GetCardAnimator_Old(int playerIndex) => m_CardAnimators_Old[playerIndex];
        public ICardAnimator GetCardAnimator(int playerIndex) => m_CardAnimatorCollection.GetCardAnimator(playerIndex);
        public ICardViewCollection CardViewCollection => m_CardViewCollection;
        public IReadOnlyList<IStockView> StockViews => m_StockViews;

        private void Awake()
        {
            _transform = transform;

            // Null serialized entries become null animators rather than being dropped, so indices
            // still match the serialized array for GetCardAnimator_Old.
            m_CardAnimators_Old = m_CardAnimatorObjects_Old.Select(obj => obj != null ? obj.GetComponent<ICardAnimator>() : null).ToArray();
            foreach (var cardAnimator in m_CardAnimators_Old)
            {
                this.Subscribe(cardAnimator)
                    .AddTo(this);
            }
        }

        public void InitializeView(ICardAnimatorCollection cardAnimatorCollection)
        {
            m_CardAnimatorCollection = cardAnimatorCollection;

            var cardCollection = ServiceLocator.Resolve<IPropCollection>().GetProp<ICardCollection>("CardCollection");
            // The prop is shared, so it is moved here and emptied before the new collection wraps
            // it.
            cardCollection.Transform.position = _transform.position;
            cardCollection.Clear();

            m_CardViewCollection = new CardViewCollection(cardCollection);
            m_StockViews = new StockView[] { new StockView(), new StockView() };
        }

        public void FinalizeView()
        {
            // The null check makes a second call, or a call before InitializeView, do nothing.
            if (m_CardViewCollection != null)
            {
                m_CardViewCollection.Dispose();
                m_CardViewCollection = null;
            }
        }

        public async UniTask PlayHandToStockAnimation(
            int playerIndex,
            ILookup<int, (int index, ILocatorBinder binder)> cardLines,
            CancellationToken cancellationToken = default)
        {
            // Cancels on the caller's token or on this object's destruction.
            var cts = CancellationTokenSource.CreateLinkedTokenSource(CancellationTokenOnDestroy, cancellationToken);

            await TimerFactory.WaitWithUnityTime(c_HandToStockBeforeWait, this, cts.Token);
            // Cancelling returns at once; lines not yet reached are left where they are.
            if (cts.IsCancellationRequested) return;

            var locator = new StockDummyLocator(_transform.position);
            int progress = 0;

            foreach (var pair in cardLines.OrderBy(pair => pair.Key))
            {
                if (progress < pair.Key)
                {
                    await TimerFactory.WaitWithUnityTime(c_HandToStockIntervalWait * (pair.Key - progress), this, cts.Token);
                    if (cts.IsCancellationRequested) return;

                    progress = pair.Key;
                }

                foreach (var item in pair)
                {
                    // Each card leaves its current binding and is matched to the single shared
                    // locator, which is repositioned before every Match.
                    item.binder.UnBind();
                    locator.SetPosition(pair.Key, item.index);
                    item.binder.Match(locator);
                }
            }
        }

        /// <summary>
        /// Supplies only a world position and a fixed rotation; its binding members throw
        /// NotSupportedException.
        /// </summary>
        private class StockDummyLocator : ILocator
        {
            private const float c_StockCardViewPositionIntervalX = -0.02f;
            private const float c_StockCardViewPositionIntervalZ = -0.11f;

            public Vector3 WorldPosition { get; private set; }
            public Quaternion WorldRotation => c_StockCardViewRotation;

            private readonly Quaternion c_StockCardViewRotation = Quaternion.Euler(359.97928f, 179.99614f, 0.0074672694f);
            private readonly Vector3 c_StockCardViewPositionAnchor = new Vector3(1.1198344f, 1.0010672f, 0.74f);

            private readonly Vector3 m_ParentWorldPosition;

            public StockDummyLocator(Vector3 parentWorldPosition)
            {
                m_ParentWorldPosition = parentWorldPosition;
            }

            public void SetPosition(int lineIndex, int positionIndex)
            {
                WorldPosition = m_ParentWorldPosition +
                    c_StockCardViewPositionAnchor +
                    new Vector3(
                          c_StockCardViewPositionIntervalX * positionIndex,
                          0,
                          c_StockCardViewPositionIntervalZ * lineIndex);
            }

            #region ILocator
            public ILocatorBinder Binder => throw new NotSupportedException();

            public IDisposable Bind(ILocatorBinder binder, IDisposable bindDisposable)
            {
                throw new NotSupportedException();
            }

            public void UnBind()
            {
                throw new NotSupportedException();
            }
            #endregion
        }
    }

    /// <summary>
    /// Arranges cards into lines by Master.Type, in the order types are first seen; lineIndex and
    /// index report where the added card landed.
    /// </summary>
    internal class StockView : IStockView
    {
        public int CurrentCount { get; private set; }

        /// <summary>
        /// Parallel lists: entry i holds the type of line i and the card indices in that line.
        /// </summary>
        private List<int> m_LineTypeList = new List<int>();
        private List<List<int>> m_CardIndexList = new List<List<int>>();

        /// <summary>
        /// Example: types A, B, A give (0,0), (1,0), (0,1). CurrentCount counts every added card
        /// across all lines. Finding a card's line is a linear scan over the lines.
        /// </summary>
        public void AddCard(ICardModel cardModel, out int lineIndex, out int index)
        {
            CurrentCount++;
            for (int i = 0; i < m_LineTypeList.Count; i++)
            {
                if (m_LineTypeList[i] == cardModel.Master.Type)
                {
                    m_CardIndexList[i].Add(cardModel.Index);
                    lineIndex = i;
                    index = m_CardIndexList[i].Count - 1;
                    return;
                }
            }

            m_LineTypeList.Add(cardModel.Master.Type);
            m_CardIndexList.Add(new List<int>());
            m_CardIndexList[m_CardIndexList.Count - 1].Add(cardModel.Index);
            lineIndex = m_CardIndexList.Count - 1;
            index = 0;
        }
    }
}
