/*
 * Drives one Unity Animator for card animations and, while a chosen state plays, binds card
 * locator binders to fixed anchor transforms. Awake turns each serialized anchor Transform into a
 * locator and adds the Animator to the pause composite. Start caches the
 * ObservableStateMachineTrigger, which every binder-taking PlayAnimation overload uses, so those
 * overloads must run after Start. Each binder overload subscribes to the next matching state
 * entry, starts the trigger, and unbinds once the animation task ends without cancellation. The
 * dictionary overload and SetSituationLocators throw NotSupportedException.
 */
using Cysharp.Threading.Tasks;
using HeavisideCreations.Graphics;
using HeavisideCreations.Graphics.Locator;
using HeavisideCreations.Time;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Fensalix.BoardGame.Animals.View
{
    internal class CardAnimatorFake : PausableBehaviour, ICardAnimator
    {
        [SerializeField] private Animator m_Animator = default;

        [SerializeField] private Transform[] m_AnchorList = default;

        private ILocator[] m_AnchorLocators;
        private ObservableStateMachineTrigger m_StateMachineTrigger;

        const string c_ParamX = "X";
        const string c_ParamY = "Y";

        private void Awake()
        {
            // One locator per anchor, in inspector order; the index in the enumerable overload
            // refers to a position in this array.
            m_AnchorLocators = m_AnchorList.Select(t => LocatorFactory.Create(t)).ToArray();
            // AddTo ties the registration to this component, so it is disposed when the GameObject
            // is destroyed.
            m_Pausables.Add(m_Animator)
                .AddTo(this);
            this.Subscribe(m_Pausables);
        }

        private void Start()
        {
            // Keeps the controller's state and parameters when the GameObject is disabled, so
            // blend values and the current state survive a disable and re-enable.
            m_Animator.keepAnimatorControllerStateOnDisable = true;
            // Returns the trigger behaviour placed in the controller, or null if the controller
            // has none.
            m_StateMachineTrigger = m_Animator.GetBehaviour<ObservableStateMachineTrigger>();
        }

        /// <summary>
        /// Writes the two float parameters; for example, (0.5, -1) sets X to 0.5 and Y to -1 before
        /// the trigger fires in the blend overload.
        /// </summary>
        private void SetBlendParam(Vector2 position)
        {
            m_Animator.SetFloat(c_ParamX, position.x);
            m_Animator.SetFloat(c_ParamY, position.y);
        }

        #region ICardAnimator
        private CompositePausables m_Pausables = new CompositePausables();

        public void SetInteger(string param, int value) => m_Animator.SetInteger(param, value);
        public void SetBoolean(string param, bool value) => m_Animator.SetBool(param, value);

        public UniTask PlayAnimation(string trigger, string stateName = null, System.Threading.CancellationToken cancellationToken = default)
        {
            return m_Animator.PlayAnimation(trigger, stateName, cancellationToken);
        }

        public async UniTask PlayAnimation(ILocatorBinder cardLocatorBinder, string trigger, string stateName = null, System.Threading.CancellationToken cancellationToken = default)
        {
            // The linked token cancels when either the caller's token or this object's destruction
            // token fires.
            var cts = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, CancellationTokenOnDestroy);
            // The subscription is made before the animation starts so the state entry is not
            // missed. With stateName null, the trigger name also serves as the state name: trigger
            // "Draw" waits for a state named "Draw". First() binds only once, on the first
            // matching entry, and always to the first anchor.
            m_StateMachineTrigger.OnStateEnterAsObservable()
                .Where(info => info.StateInfo.IsName(stateName ?? trigger))
                .First()
                .Subscribe(_ => cardLocatorBinder.Bind(m_AnchorLocators[0]))
                .AddTo(this);

            await PlayAnimation(trigger, stateName, cts.Token);
            // On cancellation, including destruction, it returns without calling UnBind, so the
            // binder stays bound.
            if (cts.IsCancellationRequested) return;

            cardLocatorBinder.UnBind();
        }

        public UniTask PlayAnimation(ILocatorBinder cardLocatorBinder, Vector2 blendParam, string trigger, string stateName = null, System.Threading.CancellationToken cancellationToken = default)
        {
            // Parameters are set before the trigger fires, so the state that is entered already
            // sees them.
            SetBlendParam(blendParam);
            return PlayAnimation(cardLocatorBinder, trigger, stateName, cancellationToken);
        }

        public async UniTask PlayAnimation(IEnumerable<(int index, ILocatorBinder locatorBinder)> cardLocatorBinderEnumerable, string trigger, string stateName = null, System.Threading.CancellationToken cancellationToken = default)
        {
            var cts = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, CancellationTokenOnDestroy);
            m_StateMachineTrigger.OnStateEnterAsObservable()
                .Where(info => info.StateInfo.IsName(stateName ?? trigger))
                .First()
                .Subscribe(_ =>
                {
                    // Runs on state entry, not at call time. A pair whose index is outside the
                    // anchor array is skipped: with three anchors, index 3 binds nothing. The
                    // enumerable is read here and again after the animation.
                    foreach (var pair in cardLocatorBinderEnumerable)
                    {
                        if (pair.index < 0 || pair.index >= m_AnchorLocators.Length) continue;

                        pair.locatorBinder.Bind(m_AnchorLocators[pair.index]);
                    }
                })
                .AddTo(this);

            await PlayAnimation(trigger, stateName, cts.Token);
            if (cts.IsCancellationRequested) return;

            // Every pair is unbound here, including pairs skipped above for an out-of-range index.
            foreach (var pair in cardLocatorBinderEnumerable)
            {
                pair.locatorBinder.UnBind();
            }
        }

        public UniTask PlayAnimation(IReadOnlyDictionary<string, ILocatorBinder> cardLocatorBinders, string trigger, string stateName = null, System.Threading.CancellationToken cancellationToken = default)
        {
            throw new System.NotSupportedException();
        }

        public void SetSituationLocators(IReadOnlyDictionary<string, Transform> situationLocators)
        {
            throw new System.NotSupportedException();
        }
        #endregion
    }
}
