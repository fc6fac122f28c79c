/*
 * Contracts for card animation. ICardAnimator plays trigger-driven animations, optionally binding
 * one card, indexed cards or named cards to animated anchors, and sets integer and boolean
 * parameters. ICardAnimatorCollection hands out one animator per person index.
 */
using Cysharp.Threading.Tasks;
using HeavisideCreations.Graphics.Locator;
using HeavisideCreations.Time;
using System.Collections.Generic;
using System.Threading;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>
    /// Being IPausable lets owners pass it to Subscribe, as SituationCardView does with its old
    /// animators.
    /// </summary>
    public interface ICardAnimator : IPausable
    {
        UniTask PlayAnimation(IReadOnlyDictionary<string, ILocatorBinder> cardLocatorBinders, string trigger, string stateName = default, CancellationToken cancellationToken = default);
        void SetInteger(string param, int value);
        void SetBoolean(string param, bool value);

        UniTask PlayAnimation(string trigger, string stateName = null, CancellationToken cancellationToken = default(CancellationToken));
        UniTask PlayAnimation(ILocatorBinder cardLocatorBinder, string trigger, string stateName = null, CancellationToken cancellationToken = default(CancellationToken));
        UniTask PlayAnimation(ILocatorBinder cardLocatorBinder, UnityEngine.Vector2 blendParam, string trigger, string stateName = null, CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// Each index selects an anchor of the animator; CardAnimatorFake skips any index that is
        /// out of range.
        /// </summary>
        UniTask PlayAnimation(IEnumerable<(int index, ILocatorBinder locatorBinder)> cardLocatorBinderEnumerable, string trigger, string stateName = null, CancellationToken cancellationToken = default(CancellationToken));
    }

    public interface ICardAnimatorCollection
    {
        ICardAnimator GetCardAnimator(int personIndex);
    }
}
