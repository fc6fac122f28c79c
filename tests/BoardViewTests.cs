/*
 * Drives each part of the board view through a scene built by SceneBuilder: setup and teardown,
 * card props, stock lines, score chips, leader skills, hand and old animators, pause, the camera
 * and the blend parameters. Most tests start from a Board, which has already called
 * InitializeView. Expected positions come from the scene's own locators and anchors, or from
 * StockPlace, so they follow the scene's layout.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Example;
using Fensalix.BoardGame.Animals.Model;
using Fensalix.BoardGame.Animals.View;
using Fensalix.Character;
using UnityEngine;
using Xunit;
using static Tests.Board;

namespace Tests
{
    /// <summary>
    /// One test for each thing the board view does, through the example's scene.
    /// </summary>
    public class BoardViewTests
    {
        [Theory]
        [InlineData(ClerkPosition.Self, -0.965f)]
        [InlineData(ClerkPosition.Opponent, 0f)]
        public void InitializeView_PlacesTheBoardAndClearsItsProps_FinalizeViewHidesThem(ClerkPosition clerkPosition, float boardX)
        {
            // A card, a chip and an active leader sink are set up first, so the asserts below can
            // show that InitializeView clears them.
            var scene = new SceneBuilder();
            scene.CardCollection.CreateCard(0, 0);
            scene.ChipCollection.CreateChip();
            scene.LeaderSkillSinks[0].gameObject.SetActive(true);

            scene.SituationView.InitializeView(clerkPosition, scene.CardAnimatorCollection, scene.GetLeaderSkillViewModel);

            // The Self board sits at x = -0.965 and the Opponent board at 0; the card collection
            // is expected to move with it.
            AssertAt(new Vector3(boardX, 0f, 0f), scene.SituationView.transform.position);
            AssertAt(new Vector3(boardX, 0f, 0f), scene.CardCollection.transform.position);
            Assert.Equal(0, scene.CardCollection.transform.childCount);
            Assert.Equal(0, scene.ChipCollection.transform.childCount);
            Assert.False(scene.LeaderSkillSinks[0].gameObject.activeSelf);
            Assert.False(scene.SelectingLeaderSkillSink.gameObject.activeSelf);

            // A skill is shown first, so the next asserts can show that FinalizeView hides it
            // again and drops the card view collection.
            scene.SituationView.LeaderSkillsView.SetLeaderSkill(1, scene.LeaderSkills[0]);
            scene.SituationView.FinalizeView();

            Assert.False(scene.LeaderSkillSinks[1].gameObject.activeSelf);
            Assert.Null(scene.SituationView.SituationCardView.CardViewCollection);
        }

        [Fact]
        public void CardViewCollection_CreatesGetsAndDisposesCardProps_WhichShowSelection()
        {
            var board = new Board();
            var model = new CardModel(3, new CardMaster(2));

            var card = board.CardView.CardViewCollection.CreateCardView(model);
            card.SetIsSelectable(true);
            card.SetIsSelected(true, true);

            var prop = board.Scene.CardCollection.transform.GetChild(0);
            Assert.Equal("Card2", prop.name);
            // Asks with master type 0, not 2, and still expects the same view, so the lookup
            // matches the model by its index 3.
            Assert.Same(card, board.CardView.CardViewCollection.GetCardView(new CardModel(3, new CardMaster(0))));
            // Reads material, which gives this renderer its own copy; the flags read next were set
            // on that copy.
            var material = prop.GetComponent<MeshRenderer>().material;
            Assert.Equal((1, 1, 1), (material.GetInt("_IsSelectable"), material.GetInt("_UseOutLine"), material.GetInt("_IsHand")));

            board.CardView.CardViewCollection.DisposeCardView(model);

            Assert.Equal(0, board.Scene.CardCollection.transform.childCount);
            Assert.Null(board.CardView.CardViewCollection.GetCardView(model));
        }

        [Fact]
        public void StockView_AddCard_OpensALinePerTypeAndJoinsAKnownType()
        {
            var stock = new Board().CardView.StockViews[1];

            stock.AddCard(new CardModel(0, new CardMaster(2)), out var firstLine, out var firstIndex);
            stock.AddCard(new CardModel(1, new CardMaster(5)), out var secondLine, out var secondIndex);
            stock.AddCard(new CardModel(2, new CardMaster(2)), out var thirdLine, out var thirdIndex);

            Assert.Equal((0, 0), (firstLine, firstIndex));
            Assert.Equal((1, 0), (secondLine, secondIndex));
            Assert.Equal((0, 1), (thirdLine, thirdIndex));
            Assert.Equal(3, stock.CurrentCount);
        }

        [Fact]
        public async Task PlayHandToStockAnimation_SetsEachCardAtItsStockPlace()
        {
            var board = new Board();
            var cards = board.Cards(3);
            // Groups the cards by line, each with its index in that line; StockPlace(line, index)
            // gives where each should end up.
            var lines = new[] { (line: 0, index: 0, card: cards[0]), (line: 1, index: 0, card: cards[1]), (line: 0, index: 1, card: cards[2]) }
                .ToLookup(item => item.line, item => (item.index, item.card.LocatorBinder));

            await board.CardView.PlayHandToStockAnimation(0, lines);

            AssertAt(StockPlace(0, 0), cards[0]);
            AssertAt(StockPlace(1, 0), cards[1]);
            AssertAt(StockPlace(0, 1), cards[2]);
        }

        [Fact]
        public void SetScore_LaysChipsForSelfAndOpponent_AndPreviewsOnlySelf()
        {
            var board = new Board();
            var score = board.View.SituationScoreView;

            score.SetScore(Score(3, 3), Score(1, 2));
            // Two scores go to SetScore, and the test expects six chips in this order before any
            // preview.
            Assert.Equal(new[] { "Fix", "Progress", "Progress", "Fix", "Fix", "Progress" }, board.Chips());

            score.SelfPreviewableScoreView.SetPreviewScore(5);
            // A preview of 5 is expected to add two Temporary chips after the six already laid.
            Assert.Equal(new[] { "Fix", "Progress", "Progress", "Fix", "Fix", "Progress", "Temporary", "Temporary" }, board.Chips());

            score.SelfPreviewableScoreView.ResetPreview();
            // ResetPreview is expected to leave those two chips in place but inactive, so they
            // read as "Disable".
            Assert.Equal(new[] { "Fix", "Progress", "Progress", "Fix", "Fix", "Progress", "Disable", "Disable" }, board.Chips());
        }

        private static ISituationScore Score(int self, int opponent) => new SituationScore(new[] { new PlayerScore(self), new PlayerScore(opponent) });

        [Fact]
        public void LeaderSkills_ShowTheCandidatesTheFocusAndAPlayersSkill()
        {
            var board = new Board();
            var scene = board.Scene;

            board.View.LeaderSkillsView.SetSelectableLeaderSkills(scene.LeaderSkills);
            board.View.LeaderSkillsView.SetLeaderSkillFocusingIndex(1);
            board.View.LeaderSkillsView.SetLeaderSkill(1, scene.LeaderSkills[2]);

            // This query is lazy: it is enumerated again at each assert, so it reads the child
            // props present at that time.
            var outlines = scene.SelectableLeaderSkillLocators.Select(locator => locator.GetChild(0).GetComponent<MeshRenderer>().material.GetInt("_UseOutLine"));
            Assert.Equal(new[] { 0, 1, 0 }, outlines);
            Assert.True(scene.SelectingLeaderSkillSink.gameObject.activeSelf);
            Assert.Equal("Skill1", scene.SelectingLeaderSkillSink.ReceivedArgs["Name"]);
            Assert.True(scene.LeaderSkillSinks[1].gameObject.activeSelf);
            Assert.Equal("Skill2", scene.LeaderSkillSinks[1].ReceivedArgs["Name"]);

            board.View.LeaderSkillsView.SetSelectableLeaderSkills(scene.LeaderSkills.Append(new LeaderSkillMaster()).ToList());
            board.View.LeaderSkillsView.SetLeaderSkillFocusingIndex(3);
            // With four candidates, focus index 3 falls past the three locators, so no outline is
            // on; the selecting sink is still expected to stay active.
            Assert.Equal(new[] { 0, 0, 0 }, outlines);
            Assert.True(scene.SelectingLeaderSkillSink.gameObject.activeSelf);
        }

        [Fact]
        public async Task DeckToField_BindsTheCardToTheHandWhileTheStatePlays()
        {
            var board = new Board();
            var card = board.Card(0);
            var animator = board.Scene.HandAnimators[1];

            var play = board.CardView.GetCardAnimator(1).DeckToField(card.LocatorBinder, new Vector2(0.25f, -0.5f), false);

            // Checked before awaiting: the card is bound to the hand's "Card" locator only while
            // the animation runs.
            Assert.True(board.Scene.Hands[1].LocatorBinderCollection.TryGetLocatorBinder("Card", out var bound));
            Assert.Same(card.LocatorBinder, bound);
            await play;
            // After the animation, the hand is expected to have no binder collection, and the card
            // to stay at the "Card" locator.
            Assert.Null(board.Scene.Hands[1].LocatorBinderCollection);
            AssertAt(board.HandLocator(1, "Card"), card);
            Assert.True(animator.GetBool("DealCardClose"));
            Assert.Equal((0.25f, -0.5f), (animator.GetFloat("X"), animator.GetFloat("Y")));
        }

        [Fact]
        public async Task OldAnimator_ChangeField_BindsTheCardsToItsAnchors()
        {
            var board = new Board();
            var cards = board.Cards(2);

            await board.CardView.GetCardAnimator_Old(1).ChangeField(cards[0].LocatorBinder, cards[1].LocatorBinder, 2);

            // The count passed as 2 is expected to set the "ChangeField3" bool.
            Assert.True(board.Scene.OldAnimators[1].GetBool("ChangeField3"));
            AssertAt(board.Anchor(1, 0), cards[0]);
            AssertAt(board.Anchor(1, 1), cards[1]);
        }

        [Fact]
        public async Task Pause_StopsTheCardViewsWaitsAndOldAnimators_UntilResumed()
        {
            var board = new Board();
            var card = board.Card(0);

            // Paused before the animation starts, so it cannot move the card during the 1800 ms
            // wait.
            board.View.Pause();
            var play = board.CardView.PlayHandToStockAnimation(0, new[] { (0, card.LocatorBinder) }.ToLookup(item => 0));
            await Task.Delay(1800);

            // Both old animators are expected to stand at speed 0 while paused and to return to 1
            // after Resume.
            Assert.Equal(new[] { 0f, 0f }, board.Scene.OldAnimators.Select(animator => animator.speed));
            AssertAt(board.CardOrigin, card);

            board.View.Resume();
            await play;

            Assert.Equal(new[] { 1f, 1f }, board.Scene.OldAnimators.Select(animator => animator.speed));
            AssertAt(StockPlace(0, 0), card);
        }

        [Fact]
        public async Task ChangeCameraState_TakesTheSituationsFieldOfViewPositionAndRotation()
        {
            var scene = new SceneBuilder();
            var forward = new Vector3(0f, 0f, 1f);

            // Moves the scene's camera to the FocusPlayerStock1 state; the test expects a field of
            // view of 10 and a fixed position and rotation.
            await CameraUtil.ChangeCameraState(scene.CameraController, CameraUtil.BoardGameSituation.FocusPlayerStock1, 0f, new Vector3(0f, 0.1f, 0f));

            Assert.Equal(10f, scene.Camera.fieldOfView);
            AssertAt(new Vector3(1.101f, 1.9f, 0.65f), scene.Camera.transform.position);
            // Compares where each rotation sends the forward vector, not the quaternions
            // themselves, since q and -q are the same rotation. Roll around that axis is not
            // checked.
            AssertAt(Quaternion.Euler(88.8f, 180f, 0f) * forward, scene.Camera.transform.rotation * forward);
        }

        [Fact]
        public void CardAnimationTaskUtil_GivesTheBlendPositions()
        {
            AssertAt(new Vector3(0.06977f, -0.1579f, 0f), Flat(CardAnimationTaskUtil.GetFieldBlendParam(2)));
            // GetFieldBlendParam(4) is expected to give the zero vector.
            AssertAt(Vector3.zero, Flat(CardAnimationTaskUtil.GetFieldBlendParam(4)));
            AssertAt(new Vector3(-0.33721f, 0.3193f, 0f), Flat(CardAnimationTaskUtil.GetDealBlendParam(1, 2)));
            AssertAt(new Vector3(0.01977f, 0.20753f, 0f), Flat(CardAnimationTaskUtil.GetPutBlendParam(1, 2)));
            AssertAt(new Vector3(-0.90698f, -0.61404f, 0f), Flat(CardAnimationTaskUtil.GetStockBlendParam(0, 1, 2)));
            // With the first argument 0 or 1 and the others the same, the two expected stock blend
            // values are each other's negatives.
            AssertAt(new Vector3(0.90698f, 0.61404f, 0f), Flat(CardAnimationTaskUtil.GetStockBlendParam(1, 1, 2)));
        }

        /// <summary>
        /// Lifts a Vector2 into a Vector3, so the 4-decimal AssertAt can be reused.
        /// </summary>
        private static Vector3 Flat(Vector2 value) => new Vector3(value.x, value.y, 0f);
    }
}
