using System;
using System.Linq;
using System.Threading.Tasks;
using Fensalix.BoardGame.Animals.Model;
using Fensalix.BoardGame.Animals.View;
using Fensalix.Character;
using HeavisideCreations.Graphics.Locator;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the board as its scene would and plays one short round through the public views, printing what they did.
    /// </summary>
    internal static class Program
    {
        private static async Task Main()
        {
            // The scene builder stands in for the scene, so each view's Awake has already run
            // before InitializeView is called.
            var scene = new SceneBuilder();
            ISituationView view = scene.SituationView;
            view.InitializeView(ClerkPosition.Self, scene.CardAnimatorCollection, scene.GetLeaderSkillViewModel);
            Console.WriteLine($"InitializeView: board at {scene.SituationView.transform.position}, card collection at {scene.CardCollection.transform.position}, leader skills shown: {scene.LeaderSkillSinks[0].gameObject.activeSelf}");

            var cardView = view.SituationCardView;
            var types = new[] { 0, 1, 0, 2, 1, 0, 2, 1 };
            var models = types.Select((type, index) => new CardModel(index, new CardMaster(type))).ToArray();
            var cards = models.Select(model => cardView.CardViewCollection.CreateCardView(model)).ToArray();
            Console.WriteLine($"CreateCardView: {scene.CardCollection.transform.childCount} card props");

            var hand = cardView.GetCardAnimator(0);
            for (int i = 0; i < 4; i++)
            {
                await hand.DeckToField(cards[i].LocatorBinder, CardAnimationTaskUtil.GetDealBlendParam(0, i), true);
                Console.WriteLine($"DeckToField card {i}: {Animator(scene.HandAnimators[0], "DealCardOpen", "X", "Y")}, card at {cards[i].InstructionLocator.WorldPosition}");
            }

            // The same array, null entry included, is passed to both MakeHand and ChangeCard.
            var handList = new[] { cards[4].LocatorBinder, null, cards[5].LocatorBinder, cards[6].LocatorBinder };
            await hand.MakeHand(cards[0].LocatorBinder, handList, 0, 1, 3);
            Console.WriteLine($"MakeHand: {Animator(scene.HandAnimators[0], "MakeHand", "PickCardIndex", "BlankShift", "BlankShiftFrom", "BlankShiftTo", "InsertCardIndex")}; {Places(cards)}");
            await hand.ChangeCard(cards[5].LocatorBinder, cards[1].LocatorBinder, handList, 2, 1, 2);
            Console.WriteLine($"ChangeCard: {Animator(scene.HandAnimators[0], "ChangeCard", "EjectCardIndex", "PickCardIndex", "BlankShift")}; {Places(cards)}");
            await cardView.GetCardAnimator_Old(1).ChangeField(cards[2].LocatorBinder, cards[3].LocatorBinder, 0);
            Console.WriteLine($"old anchors ChangeField: {Animator(scene.OldAnimators[1], "ChangeField1")}; {Places(cards)}");
            await hand.CleanupField(new[] { 0, 1, 2, 3, 7 }.Select(i => cards[i].LocatorBinder).ToArray());
            Console.WriteLine($"CleanupField: {Places(cards)}");

            var stock = cardView.StockViews[0];
            // AddCard is called once per card, in order, and the results are kept. Working the
            // types through gives (0,0), (1,0), (2,0) and then (0,1) for card 7.
            var lines = new[] { 4, 5, 6, 7 }.Select(i =>
            {
                stock.AddCard(models[i], out var line, out var index);
                return (line, index, binder: cards[i].LocatorBinder);
            }).ToArray();
            Console.WriteLine($"AddCard: {string.Join(", ", lines.Select(item => $"line {item.line} index {item.index}"))}, stock blend {CardAnimationTaskUtil.GetStockBlendParam(0, lines[3].line, lines[3].index)}");
            await cardView.PlayHandToStockAnimation(0, lines.ToLookup(item => item.line, item => (item.index, item.binder)));
            Console.WriteLine($"PlayHandToStockAnimation: {Places(cards)}");

            var score = view.SituationScoreView;
            // The progressing score is passed first. The self chips therefore get stocked 1 and
            // progressing 3, and the opponent chips get 2 and 3.
            score.SetScore(Score(3, 3), Score(1, 2));
            Console.WriteLine($"SetScore: chips {Chips(scene)}");
            score.SelfPreviewableScoreView.SetPreviewScore(5);
            Console.WriteLine($"SetPreviewScore(5): chips {Chips(scene)}");
            score.SelfPreviewableScoreView.ResetPreview();
            Console.WriteLine($"ResetPreview: chips {Chips(scene)}");

            view.LeaderSkillsView.SetSelectableLeaderSkills(scene.LeaderSkills);
            view.LeaderSkillsView.SetLeaderSkillFocusingIndex(1);
            // Reads the first child of each locator, which is where SetSelectableLeaderSkills
            // instantiates its view.
            var outlines = scene.SelectableLeaderSkillLocators.Select(locator => locator.GetChild(0).GetComponent<MeshRenderer>().material.GetInt("_UseOutLine"));
            Console.WriteLine($"leader skill focus 1: outlines {string.Join(" ", outlines)}, selecting shows {scene.SelectingLeaderSkillSink.ReceivedArgs["Name"]}");
            view.LeaderSkillsView.SetLeaderSkill(0, scene.LeaderSkills[2]);
            Console.WriteLine($"SetLeaderSkill: player 0 shows {scene.LeaderSkillSinks[0].ReceivedArgs["Name"]}");

            cards[7].SetIsSelectable(true);
            cards[7].SetIsSelected(true, false);
            var material = scene.CardCollection.transform.GetChild(7).GetComponent<MeshRenderer>().material;
            Console.WriteLine($"card 7 selected: _IsSelectable {material.GetInt("_IsSelectable")}, _UseOutLine {material.GetInt("_UseOutLine")}, _IsHand {material.GetInt("_IsHand")}");

            view.Pause();
            // The old animators are subscribed to the card view's pause, so their speeds show
            // whether the pause reached them.
            Console.WriteLine($"Pause: card view paused {cardView.IsPaused}, old animator speeds {string.Join(" ", scene.OldAnimators.Select(animator => animator.speed))}");
            view.Resume();
            Console.WriteLine($"Resume: card view paused {cardView.IsPaused}, old animator speeds {string.Join(" ", scene.OldAnimators.Select(animator => animator.speed))}");

            await CameraUtil.ChangeCameraState(scene.CameraController, CameraUtil.BoardGameSituation.FocusField, 0.2f);
            Console.WriteLine($"camera FocusField: fov {scene.Camera.fieldOfView}, at {scene.Camera.transform.position}, rotation {scene.Camera.transform.rotation}");

            cardView.CardViewCollection.DisposeCardView(models[7]);
            view.FinalizeView();
            Console.WriteLine($"FinalizeView: {scene.CardCollection.transform.childCount} card props, leader skills shown: {scene.LeaderSkillSinks[0].gameObject.activeSelf}");
        }

        /// <summary>
        /// Index 0 is self and index 1 is the opponent, the order SituationScoreView reads.
        /// </summary>
        private static ISituationScore Score(int self, int opponent)
        {
            return new SituationScore(new[] { new PlayerScore(self), new PlayerScore(opponent) });
        }

        private static string Animator(Animator animator, string trigger, params string[] parameters)
        {
            // The getter has to match the parameter's type. BlankShift is a bool, the one-letter
            // blend names are floats, and the rest are integers.
            return $"trigger {trigger} {animator.GetBool(trigger)}" + string.Concat(parameters.Select(name =>
                $", {name} {(name == "BlankShift" ? animator.GetBool(name) : name.Length == 1 ? animator.GetFloat(name) : animator.GetInteger(name))}"));
        }

        private static string Places(ICardView[] cards)
        {
            return string.Join(" ", cards.Select((card, i) => $"{i}:{card.InstructionLocator.WorldPosition}"));
        }

        private static string Chips(SceneBuilder scene)
        {
            var chips = scene.ChipCollection.transform;
            // An inactive chip prints as "-", so a hidden chip still keeps its place in the
            // output.
            return string.Join(" ", Enumerable.Range(0, chips.childCount).Select(i => chips.GetChild(i))
                .Select(chip => chip.gameObject.activeSelf ? chip.GetComponent<MeshRenderer>().sharedMaterial.name : "-"));
        }
    }
}
