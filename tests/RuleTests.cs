/*
 * Checks the edge cases and branches beneath the board view: score chip states around a preview,
 * the focus going out of range, and old leader skill views being disposed. It also checks how card
 * binders are keyed, how hand slots and blank shifts are skipped, the four-card limit of field
 * cleanup, trigger names from the older hand animations, out-of-range anchors, and a cancelled
 * stock animation. Each test builds its own Board, or its own collection, so no state carries
 * between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Fensalix.BoardGame.Animals.View;
using HeavisideCreations.Graphics.Locator;
using UnityEngine;
using Xunit;
using static Tests.Board;

namespace Tests
{
    /// <summary>
    /// The rules and branches that the board view rests on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void ScoreChips_PreviewFromThePreviewBelowTheActualScore_TemporaryPastIt_DisableUnused()
        {
            var board = new Board();
            // A separate chip view on the same chip collection, so Board.Chips reads back only the
            // chips this view lays.
            var chips = new ScoreChipsView(board.Scene.ChipCollection, Vector3.zero, new Vector3(0.035f, 0f, 0.035f));

            chips.SetScore(1, 4);
            chips.SetPreviewScore(2);
            // With arguments 1 and 4 and a preview of 2, four chips are expected: chip 0 Fix, chip
            // 1 Progress, and chips 2 and 3 Preview.
            Assert.Equal(new[] { "Fix", "Progress", "Preview", "Preview" }, board.Chips());

            chips.SetScore(0, 1);
            // Once the score drops to 0 and 1, the kept preview of 2 is past it: chip 0 Progress,
            // chip 1 Temporary, and the other two are inactive.
            Assert.Equal(new[] { "Progress", "Temporary", "Disable", "Disable" }, board.Chips());
        }

        [Fact]
        public void LeaderSkills_FocusOutOfRangeHidesTheSelecting_NewCandidatesDisposeTheOldViews()
        {
            var board = new Board();
            var scene = board.Scene;
            var leaders = board.View.LeaderSkillsView;
            leaders.SetSelectableLeaderSkills(scene.LeaderSkills);
            leaders.SetLeaderSkillFocusingIndex(0);

            // With three candidates, index 3 is out of range, so the selecting sink is hidden.
            leaders.SetLeaderSkillFocusingIndex(3);
            Assert.False(scene.SelectingLeaderSkillSink.gameObject.activeSelf);

            leaders.SetSelectableLeaderSkills(scene.LeaderSkills.Take(2).ToArray());
            // Only two new candidates: the old views are gone from all three locators and new ones
            // fill the first two, leaving the third empty.
            Assert.Equal(new[] { 1, 1, 0 }, scene.SelectableLeaderSkillLocators.Select(locator => locator.childCount));
        }

        [Fact]
        public void CardLocatorBinderCollection_KeysASingleCardAsCard_IndexedCardsAsCardN_ADictionaryAsGiven()
        {
            var collection = new CardLocatorBinderCollection();
            var first = new TransformLocatorBinder(new GameObject("First").transform);
            var second = new TransformLocatorBinder(new GameObject("Second").transform);

            collection.SetSingleCardLocatorBinder(first);
            // A single binder is keyed "Card" alone; "Card0" finds nothing.
            Assert.Equal(new[] { first, null }, new[] { "Card", "Card0" }.Select(id => Get(collection, id)));

            collection.SetCardLocatorBinders(new[] { KeyValuePair.Create(2, (ILocatorBinder)second) });
            // An indexed binder is keyed "Card" plus its index, and setting it drops the earlier
            // "Card" binding.
            Assert.Equal(new[] { null, second }, new[] { "Card", "Card2" }.Select(id => Get(collection, id)));

            collection.SetCardLocatorBinders(new Dictionary<string, ILocatorBinder> { { "PickCard", first } });
            // String keys are kept as given, and the indexed "Card2" binding from the step before
            // is gone.
            Assert.Equal(new[] { first, null }, new[] { "PickCard", "Card2" }.Select(id => Get(collection, id)));
        }

        private static ILocatorBinder Get(CardLocatorBinderCollection collection, string id)
        {
            // The bool result is ignored; a missing key is expected to leave binder null, which
            // the asserts compare with.
            collection.TryGetLocatorBinder(id, out var binder);
            return binder;
        }

        [Fact]
        public async Task MakeHandAndChangeCard_SkipEmptyHandSlots_AndShiftTheBlankOnlyWhenItMoves()
        {
            var board = new Board();
            var cards = board.Cards(4);
            var hand = board.CardView.GetCardAnimator(0);
            var animator = board.Scene.HandAnimators[0];

            // The null at hand slot 1 is skipped, yet the other cards keep their list positions:
            // cards[2] goes to "Card2", not "Card1".
            await hand.MakeHand(cards[0].LocatorBinder, new[] { cards[1].LocatorBinder, null, cards[2].LocatorBinder }, 2, 1, 1);

            // No blank shift is expected here; the pick and insert indexes are expected to be 2
            // and 1.
            Assert.Equal((false, 2, 1), (animator.GetBool("BlankShift"), animator.GetInteger("PickCardIndex"), animator.GetInteger("InsertCardIndex")));
            AssertAt(board.HandLocator(0, "PickCard"), cards[0]);
            AssertAt(board.HandLocator(0, "Card0"), cards[1]);
            AssertAt(board.HandLocator(0, "Card2"), cards[2]);

            // This time the blank is expected to shift from 0 to 1, the new card to sit at
            // "PutCard", and cards[1] at "Card1".
            await hand.ChangeCard(cards[3].LocatorBinder, cards[0].LocatorBinder, new[] { null, cards[1].LocatorBinder }, 0, 3, 1);

            Assert.Equal((true, 0, 1), (animator.GetBool("BlankShift"), animator.GetInteger("BlankShiftFrom"), animator.GetInteger("BlankShiftTo")));
            AssertAt(board.HandLocator(0, "PutCard"), cards[3]);
            AssertAt(board.HandLocator(0, "Card1"), cards[1]);
        }

        [Fact]
        public async Task BlankShift_BindsTheCardsBetweenTheBlanks_InBothDirections()
        {
            var board = new Board();
            var cards = board.Cards(4);
            var handList = cards.Select(card => card.LocatorBinder).ToArray();
            handList[2] = null;

            await board.CardView.GetCardAnimator(0).BlankShift(handList, 0, 3);
            await board.CardView.GetCardAnimator(1).BlankShift(handList, 3, 0);

            // After both calls, cards 0 and 1 sit at hand 1's locators and card 3 at hand 0's; the
            // null slot 2 is passed over.
            AssertAt(board.HandLocator(1, "Card0"), cards[0]);
            AssertAt(board.HandLocator(1, "Card1"), cards[1]);
            AssertAt(board.HandLocator(0, "Card3"), cards[3]);
            Assert.Equal((3, 0), (board.Scene.HandAnimators[1].GetInteger("BlankShiftFrom"), board.Scene.HandAnimators[1].GetInteger("BlankShiftTo")));
        }

        [Fact]
        public async Task CleanupField_BindsAtMostFourFieldCards()
        {
            var board = new Board();
            var cards = board.Cards(5);
            var hand = board.Scene.Hands[0].transform;
            // Adds a "Card4" locator to hand 0 and refreshes its locator list, so a fifth card
            // would have somewhere to go.
            new GameObject("Card4").transform.SetParent(hand, false);
            board.Scene.Hands[0].With("m_Locators", Enumerable.Range(0, hand.childCount).Select(hand.GetChild).ToArray());

            await board.CardView.GetCardAnimator(0).CleanupField(cards.Select(card => card.LocatorBinder).ToArray());

            AssertAt(board.HandLocator(0, "Card3"), cards[3]);
            // Even with that locator in place, the fifth card stays at the collection origin, so
            // the limit of four is set by CleanupField itself.
            AssertAt(board.CardOrigin, cards[4]);
        }

        [Fact]
        public async Task OlderHandAnimations_SetTheirTriggersAndBindTheCard()
        {
            var board = new Board();
            var cards = board.Cards(2);
            var hand = board.CardView.GetCardAnimator(0);

            await hand.PickFromField(cards[0].LocatorBinder, Vector2.zero, true);
            await hand.PickFromFieldNew(cards[0].LocatorBinder, 1);
            await hand.PickFromHand(cards[0].LocatorBinder, 0);
            await hand.Put(cards[0].LocatorBinder, Vector2.zero);
            await hand.Insert(cards[0].LocatorBinder, 3);
            await hand.Slide(cards[0].LocatorBinder, 3);
            await hand.ChangeField(cards[0].LocatorBinder, cards[1].LocatorBinder, 2);

            // Each number passed to a call is expected to show up in its trigger name plus one: 1
            // gives "PickCardClose2", 0 "PickHandCard1", 3 "InsertCard4", 2 "ChangeField3".
            var triggers = new[] { "PickCardOpen", "PickCardClose2", "PickHandCard1", "PutCard", "InsertCard4", "Slide", "ChangeField3" };
            Assert.All(triggers, trigger => Assert.True(board.Scene.HandAnimators[0].GetBool(trigger), trigger));
            // Every call passed Vector2.zero, yet X is expected to end at 1.
            Assert.Equal(1f, board.Scene.HandAnimators[0].GetFloat("X"));
            AssertAt(board.HandLocator(0, "Card1"), cards[1]);
        }

        [Fact]
        public async Task OldAnimator_SkipsAnchorIndexesOutOfRange_AndHasNoDictionaryForm()
        {
            var board = new Board();
            var cards = board.Cards(3);
            var animator = board.CardView.GetCardAnimator_Old(0);

            // Only index 1 is inside the anchors; 4 and -1 are out of range and their cards are
            // expected to stay at the collection origin.
            await animator.PlayAnimation(new[] { (1, cards[0].LocatorBinder), (4, cards[1].LocatorBinder), (-1, cards[2].LocatorBinder) }, "Cleanup");

            AssertAt(board.Anchor(0, 1), cards[0]);
            AssertAt(board.CardOrigin, cards[1]);
            AssertAt(board.CardOrigin, cards[2]);
            // The dictionary form is expected to throw from the call itself, not from an awaited
            // task.
            Assert.Throws<NotSupportedException>(() => animator.PlayAnimation(new Dictionary<string, ILocatorBinder>(), "Cleanup"));
        }

        [Fact]
        public async Task PlayHandToStockAnimation_Cancelled_LeavesTheCards()
        {
            var board = new Board();
            var card = board.Card(0);
            var cancellation = new CancellationTokenSource();

            var play = board.CardView.PlayHandToStockAnimation(0, new[] { (0, card.LocatorBinder) }.ToLookup(item => 0), cancellation.Token);
            // Cancelled right after the start; awaiting is expected to finish without an exception
            // and leave the card at the collection origin.
            cancellation.Cancel();
            await play;

            AssertAt(board.CardOrigin, card);
        }
    }
}
