/*
 * Extension methods that turn board-game card moves into ICardAnimator calls. Each builds the
 * locator-binder keys and Animator parameters an animation expects, then calls PlayAnimation with
 * a trigger. Some also pass a target state name built from a one-based slot number. MakeHand,
 * ChangeCard and CleanupField key several binders at once, while DeckToField plays one card with
 * blend values. The remaining members are marked Obsolete.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Graphics.Locator;
using UnityEngine;

namespace Fensalix.BoardGame.Animals.View
{
    public static class ICardAnimatorExtensions
    {
        /// <summary>
        /// isOpen picks the "DealCardOpen" or "DealCardClose" trigger, and no state name is passed.
        /// </summary>
        public static UniTask DeckToField(
            this ICardAnimator animator,
            ILocatorBinder cardLocatorBinder,
            Vector2 blendParam,
            bool isOpen,
            CancellationToken cancellationToken = default
        )
        {
            return animator.PlayAnimation(
                cardLocatorBinder,
                blendParam,
                isOpen ? "DealCardOpen" : "DealCardClose",
                null,
                cancellationToken
            );
        }

        public static UniTask MakeHand(
            this ICardAnimator animator,
            ILocatorBinder cardLocatorBinder,
            IReadOnlyList<ILocatorBinder?> handList,
            int fieldIndex,
            int beforeHandBlankIndex,
            int handSlotIndex,
            CancellationToken cancellationToken = default
        )
        {
            // The picked card is keyed "PickCard" and hand cards "Card{index}" by slot, so hand
            // keys keep their slot numbers even when some slots are skipped.
            var locatorBinderStringDictionary = new Dictionary<string, ILocatorBinder>
            {
                { "PickCard", cardLocatorBinder }
            };

            // NullReferenceException を避けるための対策
            // コレクターが null を返す現象が確認されているが原因不明
            for (int index = 0; index < handList.Count; index++)
            {
                if (handList[index] != null)
                {
                    locatorBinderStringDictionary.Add($"Card{index}", handList[index]);
                }
            }

            // All parameters are written before PlayAnimation fires the trigger. BlankShift is
            // true only when the two indices differ, e.g. blank 3 and slot 1 gives BlankShift
            // true, From 3, To 1, and the state name InsertCard2.
            animator.SetInteger("PickCardIndex", fieldIndex);
            animator.SetBoolean("BlankShift", beforeHandBlankIndex != handSlotIndex);
            animator.SetInteger("BlankShiftFrom", beforeHandBlankIndex);
            animator.SetInteger("BlankShiftTo", handSlotIndex);
            animator.SetInteger("InsertCardIndex", handSlotIndex);
            return animator.PlayAnimation(
                locatorBinderStringDictionary,
                "MakeHand",
                $"InsertCard{handSlotIndex + 1}",
                cancellationToken
            );
        }

        public static UniTask ChangeCard(
            this ICardAnimator animator,
            ILocatorBinder cardFromHand,
            ILocatorBinder cardFromField,
            IReadOnlyList<ILocatorBinder?> handList,
            int ejectIndex,
            int fieldIndex,
            int insertIndex,
            CancellationToken cancellationToken = default
        )
        {
            // The card leaving the hand is keyed "PutCard" and the one taken from the field
            // "PickCard". Hand slots follow as "Card{index}".
            var locatorBinderStringDictionary = new Dictionary<string, ILocatorBinder>
            {
                { "PutCard", cardFromHand },
                { "PickCard", cardFromField }
            };

            // NullReferenceException を避けるための対策
            // コレクターが null を返す現象が確認されているが原因不明
            for (int index = 0; index < handList.Count; index++)
            {
                if (handList[index] != null)
                {
                    locatorBinderStringDictionary.Add($"Card{index}", handList[index]);
                }
            }

            animator.SetInteger("EjectCardIndex", ejectIndex);
            animator.SetInteger("PickCardIndex", fieldIndex);
            // When ejectIndex equals insertIndex, BlankShift is false and From and To carry the
            // same value.
            animator.SetBoolean("BlankShift", ejectIndex != insertIndex);
            animator.SetInteger("BlankShiftFrom", ejectIndex);
            animator.SetInteger("BlankShiftTo", insertIndex);
            animator.SetInteger("InsertCardIndex", insertIndex);
            // The state name follows the field slot, not the hand slot: fieldIndex 0 targets
            // "Slide1".
            return animator.PlayAnimation(
                locatorBinderStringDictionary,
                "ChangeCard",
                $"Slide{fieldIndex + 1}",
                cancellationToken
            );
        }

        public static UniTask CleanupField(
            this ICardAnimator animator,
            IReadOnlyList<ILocatorBinder> fieldList,
            CancellationToken cancellationToken = default
        )
        {
            var locatorBinders = new List<(int index, ILocatorBinder locatorBinder)>();
            for (var fieldIndex = 0; fieldIndex < fieldList.Count; ++fieldIndex)
            {
                // At most four field cards are keyed, Card0 to Card3, and extra entries are
                // ignored. An empty list plays the animation with no binders.
                if (fieldIndex >= 4)
                {
                    break;
                }

                locatorBinders.Add((fieldIndex, fieldList[fieldIndex]));
            }

            // No state name is passed, unlike MakeHand and ChangeCard.
            return animator.PlayAnimation(locatorBinders, "CleanupField", cancellationToken: cancellationToken);
        }

        [System.Obsolete("手のアニメーションを使う版に移行")]
        public static UniTask PickFromField(
            this ICardAnimator animator,
            ILocatorBinder cardLocatorBinder,
            Vector2 blendParam,
            bool isOpen,
            CancellationToken cancellationToken = default
        )
        {
            // Same shape as DeckToField, but with the "PickCardOpen" or "PickCardClose" trigger.
            return animator.PlayAnimation(
                cardLocatorBinder,
                blendParam,
                isOpen ? "PickCardOpen" : "PickCardClose",
                null,
                cancellationToken
            );
        }

        [System.Obsolete("一連のアニメーション版に移行")]
        public static UniTask PickFromFieldNew(
            this ICardAnimator animator,
            ILocatorBinder cardLocatorBinder,
            int fieldIndex,
            CancellationToken cancellationToken = default
        )
        {
            // The one-based field slot is appended to the trigger, so fieldIndex 2 fires
            // "PickCardClose3". The binder is keyed "Card".
            return animator.PlayAnimation(cardLocatorBinder, $"PickCardClose{fieldIndex + 1}", cancellationToken: cancellationToken);
        }

        [System.Obsolete("一連のアニメーション版に移行")]
        public static UniTask PickFromHand(
            this ICardAnimator animator,
            ILocatorBinder cardLocatorBinder,
            int handSlotIndex,
            CancellationToken cancellationToken = default
        )
        {
            // handSlotIndex 0 fires "PickHandCard1".
            return animator.PlayAnimation(cardLocatorBinder, $"PickHandCard{handSlotIndex + 1}", cancellationToken: cancellationToken);
        }

        [System.Obsolete("一連のアニメーション版に移行")]
        public static UniTask Put(
            this ICardAnimator animator,
            ILocatorBinder cardLocatorBinder,
            Vector2 blendParam,
            CancellationToken cancellationToken = default
        )
        {
            // Sets the blend value, then fires "PutCard" with the binder keyed "Card".
            return animator.PlayAnimation(cardLocatorBinder, blendParam, "PutCard", cancellationToken: cancellationToken);
        }

        //フィールドを変える
        [System.Obsolete("一連のアニメーション版に移行")]
        public static UniTask ChangeField(
            this ICardAnimator animator,
            ILocatorBinder handCard,
            ILocatorBinder fieldCard,
            int fieldIndex,
            CancellationToken cancellationToken = default
        )
        {
            // Indices 0 and 1 become the keys Card0 and Card1.
            var locatorBinders = new[]
            {
                (0, handCard), // 手札
                (1, fieldCard), // フィールド
            };

            // fieldIndex 0 fires "ChangeField1".
            return animator.PlayAnimation(locatorBinders, $"ChangeField{fieldIndex + 1}", cancellationToken: cancellationToken);
        }

        [System.Obsolete("一連のアニメーション版に移行")]
        public static UniTask Insert(
            this ICardAnimator animator,
            ILocatorBinder cardLocatorBinder,
            int handSlotIndex,
            CancellationToken cancellationToken = default
        )
        {
            // Here the slot-numbered name is the trigger, whereas MakeHand passes the same name as
            // its state.
            return
                animator.PlayAnimation(cardLocatorBinder, $"InsertCard{handSlotIndex + 1}",
                    cancellationToken: cancellationToken);
        }

        [System.Obsolete("手のアニメーションを使う版に移行")]
        public static UniTask Slide(
            this ICardAnimator animator,
            ILocatorBinder cardLocatorBinder,
            int index,
            CancellationToken cancellationToken = default
        )
        {
            // The blend x spreads four slots over -1..1: index 0 gives -1, 1 gives -1/3, 2 gives
            // 1/3 and 3 gives 1, while y stays 0. Dividing by 3f makes the division
            // floating-point.
            return animator.PlayAnimation(cardLocatorBinder, new Vector2(-1 + (2 * index / 3f), 0), "Slide",
                cancellationToken: cancellationToken);
        }

        [System.Obsolete("一連のアニメーション版に移行")]
        public static UniTask BlankShift(
            this ICardAnimator animator,
            IReadOnlyList<ILocatorBinder?> handList,
            int blankFrom,
            int blankTo,
            CancellationToken cancellationToken = default
        )
        {
            animator.SetInteger("BlankShiftFrom", blankFrom);
            animator.SetInteger("BlankShiftTo", blankTo);
            // The shifted range excludes the blank's start slot and includes its end slot. From 1
            // to 3 shifts slots 2 and 3, and from 3 to 1 shifts slots 1 and 2. Equal values make
            // toIndex smaller than fromIndex, so no binder is added.
            var fromIndex = blankFrom < blankTo ? blankFrom + 1 : blankTo;
            var toIndex = blankFrom < blankTo ? blankTo : blankFrom - 1;

            var locatorBinders = new List<(int index, ILocatorBinder? locatorBinder)>();
            for (int i = fromIndex; i <= toIndex; i++)
            {
                // Empty hand slots are skipped, so the Card keys can have gaps.
                if (handList[i] != null)
                {
                    locatorBinders.Add((i, handList[i]));
                }
            }

            // State names are one-based, so blank 1 to 3 targets "Blank2to4".
            return animator.PlayAnimation(locatorBinders, "BlankShift",
                $"Blank{blankFrom + 1}to{blankTo + 1}", cancellationToken);
        }
    }
}
