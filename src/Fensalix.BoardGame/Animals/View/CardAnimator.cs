/*
 * Drives a card-handling Animator. Each PlayAnimation overload loads card locator binders into one
 * shared collection and may first write X/Y blend values. Every overload then funnels into the
 * trigger-and-state overload, which hands that collection to the HumanLocatorController while the
 * animation plays. The collection resolves binders by string key, so the overloads differ mainly
 * in the keys they produce: "Card", "Card0".."CardN", or caller-chosen names. Because the
 * collection instance is reused, starting a new animation replaces the binders of one still in
 * progress.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Graphics;
using HeavisideCreations.Graphics.Locator;
using HeavisideCreations.Time;
using UnityEngine;
using UniRx;

namespace Fensalix.BoardGame.Animals.View
{
     internal class CardAnimator : PausableBehaviour, ICardAnimator
    {
        /// <summary>
        /// Holds the Animator as a pausable member. It is filled in Awake and subscribed to this
        /// behaviour.
        /// </summary>
        private CompositePausables m_Pausables = new CompositePausables();
        /// <summary>
        /// A single instance is reused by every PlayAnimation call, and each overload overwrites
        /// its contents before playing.
        /// </summary>
        private CardLocatorBinderCollection m_LocatorBinderCollection = new CardLocatorBinderCollection();

        [SerializeField] private HumanLocatorController? m_HumanLocatorController = null;
        [SerializeField] private Animator? m_Animator = null;

        private void Awake()
        {
            // AddTo(this) ties the composite's disposal to this component's lifetime, and
            // Subscribe connects it to this PausableBehaviour.
            m_Pausables
                .Add(m_Animator)
                .AddTo(this);

            this.Subscribe(m_Pausables);
        }

        private void Start()
        {
            // Keeps the Animator Controller's state when the object is disabled, so re-enabling it
            // does not restart from the default state.
            m_Animator.keepAnimatorControllerStateOnDisable = true;
        }

        private const string c_ParamX = "X";
        private const string c_ParamY = "Y";

        /// <summary>
        /// Writes the blend value into the Animator's X and Y floats. Callers set these before
        /// firing the trigger.
        /// </summary>
        private void SetBlendParam(Vector2 position)
        {
            m_Animator.SetFloat(c_ParamX, position.x);
            m_Animator.SetFloat(c_ParamY, position.y);
        }

        /// <summary>
        /// Pass-through setter that lets callers prepare Animator parameters before a PlayAnimation
        /// call.
        /// </summary>
        public void SetInteger(string param, int value)
        {
            m_Animator.SetInteger(param, value);
        }

        public void SetBoolean(string param, bool value)
        {
            m_Animator.SetBool(param, value);
        }

        public UniTask PlayAnimation(
            IReadOnlyDictionary<string, ILocatorBinder> cardLocatorBinders,
            string trigger,
            string? stateName = null,
            CancellationToken cancellationToken = default
        )
        {
            // The caller's dictionary is copied, so its keys reach the controller unchanged and
            // later edits to it have no effect.
            m_LocatorBinderCollection.SetCardLocatorBinders(cardLocatorBinders);
            return PlayAnimation(trigger, stateName, cancellationToken);
        }

        public async UniTask PlayAnimation(
            string trigger,
            string? stateName = null,
            CancellationToken cancellationToken = default
        )
        {
            // Linked so that either the caller's token or CancellationTokenOnDestroy cancels the
            // wait.
            var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, CancellationTokenOnDestroy);
            // Assigned before playing so the controller can resolve the binders during the
            // animation.
            m_HumanLocatorController.LocatorBinderCollection = m_LocatorBinderCollection;
            await m_Animator.PlayAnimation(trigger, stateName, cts.Token);
            // On cancellation the method returns early and leaves the collection assigned to the
            // controller. Only a completed animation reaches the line that clears it.
            if (cts.IsCancellationRequested)
            {
                return;
            }

            m_HumanLocatorController.LocatorBinderCollection = null;
        }

        public UniTask PlayAnimation(
            ILocatorBinder cardLocatorBinder,
            Vector2 blendParam,
            string trigger,
            string? stateName = null,
            CancellationToken cancellationToken = default
        )
        {
            // Blend values are written before the overload below fires the trigger.
            SetBlendParam(blendParam);

            return PlayAnimation(
                cardLocatorBinder,
                trigger,
                stateName,
                cancellationToken
            );
        }

        public UniTask PlayAnimation(
            ILocatorBinder cardLocatorBinder,
            string trigger,
            string? stateName = null,
            CancellationToken cancellationToken = default
        )
        {
            // Registers the binder under the key "Card", dropping whatever was there before.
            m_LocatorBinderCollection.SetSingleCardLocatorBinder(cardLocatorBinder);
            return PlayAnimation(trigger, stateName, cancellationToken);
        }

        public UniTask PlayAnimation(
            IEnumerable<(int index, ILocatorBinder locatorBinder)> cardLocatorBinderEnumerable,
            string trigger,
            string? stateName = null,
            CancellationToken cancellationToken = default
        )
        {
            // Converts each (index, binder) pair to the key "Card{index}", so index 2 becomes
            // "Card2". A repeated index makes Dictionary.Add throw.
            m_LocatorBinderCollection.SetCardLocatorBinders(cardLocatorBinderEnumerable
                .Select(pair => new KeyValuePair<int, ILocatorBinder>(pair.index, pair.locatorBinder)));
            return PlayAnimation(trigger, stateName, cancellationToken);
        }
    }
     /// <summary>
     /// String-keyed store of locator binders handed to the HumanLocatorController. Each setter
     /// replaces the whole content.
     /// </summary>
     internal class CardLocatorBinderCollection : ILocatorBinderCollection
     {
         private Dictionary<string, ILocatorBinder> m_Dictionary = new Dictionary<string, ILocatorBinder>();
 
         public bool TryGetLocatorBinder(string id, out ILocatorBinder locatorBinder)
         {
             // A missing id returns false with a null binder rather than throwing.
             if (m_Dictionary.ContainsKey(id))
             {
                 locatorBinder = m_Dictionary[id];
                 return true;
             }
 
             locatorBinder = null;
             return false;
         }
 
         public void SetSingleCardLocatorBinder(
             ILocatorBinder locatorBinder
         )
         {
             // Clearing first drops the binders left from the previous animation.
             m_Dictionary.Clear();
             m_Dictionary.Add("Card", locatorBinder);
         }
 
         public void SetCardLocatorBinders(
             IEnumerable<KeyValuePair<int, ILocatorBinder>> locatorBinders
         )
         {
             m_Dictionary.Clear();
 
             foreach (var locatorBinder in locatorBinders)
             {
                 m_Dictionary.Add($"Card{locatorBinder.Key}", locatorBinder.Value);
             }
         }
         
         public void SetCardLocatorBinders(
             IReadOnlyDictionary<string, ILocatorBinder> locatorBinders
         )
         {
             // Replaces the dictionary with a fresh copy instead of clearing it, keeping the
             // caller's keys exactly as given.
             m_Dictionary = locatorBinders.ToDictionary(
                 pair => pair.Key,
                 pair => pair.Value
             );
         }
     }
}
