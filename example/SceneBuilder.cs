/*
 * Builds the board scene in code: a Board object holding the prop collections, the situation view
 * with its old-card animators and leader-skill slots, two hands with locators and animators, and a
 * camera. Templates for cards, chips and the leader-skill view go under a separate inactive
 * Prefabs object and are handed to the collections that clone them. Board stays inactive while
 * components are added and their fields are filled through With, and is switched on only at the
 * end, so no component's Awake runs before its fields are set. The built parts are exposed through
 * read-only properties for callers to drive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fensalix.BoardGame.Animals.Model;
using Fensalix.BoardGame.Animals.View;
using Fensalix.Prop;
using HeavisideCreations.Graphics.Camera;
using HeavisideCreations.Graphics.Locator;
using HeavisideCreations.Sts;
using UniRx.Triggers;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Does Unity's part for the board's scene: builds its objects and components, sets their serialized fields, then activates them.
    /// </summary>
    internal sealed class SceneBuilder
    {
        /// <summary>
        /// Seven hand locator names, whose order fixes each locator's place in m_Locators and its x
        /// offset: Card sits at -0.1 and PutCard, the seventh, at 0.14.
        /// </summary>
        private static readonly string[] s_HandLocatorNames = { "Card", "Card0", "Card1", "Card2", "Card3", "PickCard", "PutCard" };

        /// <summary>
        /// Leader-skill view template, kept under the inactive Prefabs object, which
        /// GetLeaderSkillViewModel hands out as the ViewPrefab entry.
        /// </summary>
        private readonly GameObject m_LeaderSkillViewPrefab;

        public SceneBuilder()
        {
            var board = new GameObject("Board");
            // Kept inactive until the end of the constructor, so components added below are not
            // woken before their fields are filled.
            board.SetActive(false);
            // Prefabs stand as assets: under an inactive holder they never wake, their clones do.
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);

            var props = Child(board, "Props").AddComponent<PropCollection>();
            // Three card templates, Card0 to Card2; CardCollection.CreateCard clones the one at
            // index type, so only types 0 to 2 have a template.
            var cardPrefabs = Enumerable.Range(0, 3).Select(type =>
            {
                var card = Child(prefabs, $"Card{type}");
                return card.AddComponent<Card>()
                    .With("m_Renderer", Renderer(card, $"Card{type}"))
                    .With("m_InstructionLocator", Child(card, "Instruction").transform).gameObject;
            }).ToArray();
            CardCollection = Child(props.gameObject, "CardCollection").AddComponent<CardCollection>().With("m_CardPrefabs", cardPrefabs);
            var chip = Child(prefabs, "Chip");
            // The material order matches ChipType, because Chip.SetType indexes m_Materials by
            // (int)type: Progress (1) picks "Progress"; Disable (4) needs no entry since SetType
            // hides the chip instead, and "Disable" is only the starting material.
            chip.AddComponent<Chip>()
                .With("m_Renderer", Renderer(chip, "Disable"))
                .With("m_Materials", new[] { "Fix", "Progress", "Preview", "Temporary" }.Select(name => new Material(name)).ToArray());
            ChipCollection = Child(props.gameObject, "ChipCollection").AddComponent<ChipCollection>().With("m_ChipPrefab", chip);
            m_LeaderSkillViewPrefab = Child(prefabs, "LeaderSkillView");
            m_LeaderSkillViewPrefab.AddComponent<LeaderSkillView>().With("m_Renderer", Renderer(m_LeaderSkillViewPrefab, "LeaderSkill"));

            var situation = Child(board, "SituationView");
            var cardView = Child(situation, "SituationCardView");
            OldAnimators = new Animator[2];
            var oldAnimatorObjects = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                oldAnimatorObjects[i] = Child(cardView, $"OldCardAnimator{i}");
                OldAnimators[i] = oldAnimatorObjects[i].AddComponent<Animator>();
                OldAnimators[i].AddBehaviour(new ObservableStateMachineTrigger());
                // Four anchors per old animator, x rising by 0.1 from 0.2 and z 0.4 for animator 0
                // or 0.7 for animator 1; anchor 3 of animator 1 sits at (0.5, 1, 0.7).
                var anchors = Enumerable.Range(0, 4).Select(j => Child(oldAnimatorObjects[i], $"Anchor{j}", 0.2f + 0.1f * j, 1f, 0.4f + 0.3f * i).transform).ToArray();
                oldAnimatorObjects[i].AddComponent<CardAnimatorFake>().With("m_Animator", OldAnimators[i]).With("m_AnchorList", anchors);
            }
            // Sinks for LeaderSkill0 and LeaderSkill1, plus one for the skill being selected;
            // LeaderSkillsView is given their game objects.
            LeaderSkillSinks = new[] { Child(situation, "LeaderSkill0").AddComponent<Sink>(), Child(situation, "LeaderSkill1").AddComponent<Sink>() };
            SelectingLeaderSkillSink = Child(situation, "SelectingLeaderSkill").AddComponent<Sink>();
            // Three selectable slots, as many as LeaderSkills holds, at x 0.5, 0.6 and 0.7.
            SelectableLeaderSkillLocators = Enumerable.Range(0, 3).Select(i => Child(situation, $"SelectableLeaderSkill{i}", 0.5f + 0.1f * i, 1f, 0.9f).transform).ToArray();
            SituationView = situation.AddComponent<SituationView>()
                .With("m_SituationCardView", cardView.AddComponent<SituationCardView>().With("m_CardAnimatorObjects_Old", oldAnimatorObjects))
                .With("m_SituationScoreView", Child(situation, "SituationScoreView").AddComponent<SituationScoreView>())
                .With("m_LeaderSkillsView", Child(situation, "LeaderSkillsView").AddComponent<LeaderSkillsView>()
                    .With("m_LeaderSkillViewObjects", LeaderSkillSinks.Select(sink => sink.gameObject).ToArray())
                    .With("m_SelectingLeaderSkillViewObject", SelectingLeaderSkillSink.gameObject)
                    .With("m_SelectableLeaderSkillViewLocators", SelectableLeaderSkillLocators));

            Hands = new HumanLocatorController[2];
            HandAnimators = new Animator[2];
            var cardAnimators = new CardAnimator[2];
            for (int i = 0; i < 2; i++)
            {
                // Both hands sit at x 0.7 and y 1.2; hand 0 at z 1.1 and hand 1 at z 0.
                var hand = Child(board, $"Hand{i}", 0.7f, 1.2f, i == 0 ? 1.1f : 0f);
                HandAnimators[i] = hand.AddComponent<Animator>();
                var locators = s_HandLocatorNames.Select((name, j) => Child(hand, name, 0.04f * j - 0.1f, 0f, 0.05f).transform).ToArray();
                Hands[i] = hand.AddComponent<HumanLocatorController>().With("m_Locators", locators);
                // Each CardAnimator is wired to its own hand's locator controller and animator;
                // CardAnimatorCollection returns them by person index, so hand i serves person i.
                cardAnimators[i] = hand.AddComponent<CardAnimator>().With("m_HumanLocatorController", Hands[i]).With("m_Animator", HandAnimators[i]);
            }
            CardAnimatorCollection = Child(board, "CardAnimatorCollection").AddComponent<CardAnimatorCollection>().With("m_CardAnimators", cardAnimators);

            var camera = Child(board, "MainCamera");
            Camera = camera.AddComponent<Camera>();
            CameraController = camera.AddComponent<CameraController>().With("m_Camera", Camera);

            // Waking Board runs Awake on everything built under it, including PropCollection
            // registering itself with the ServiceLocator; Prefabs stays inactive.
            board.SetActive(true);
        }

        public SituationView SituationView { get; }
        public CardAnimatorCollection CardAnimatorCollection { get; }
        public CardCollection CardCollection { get; }
        public ChipCollection ChipCollection { get; }
        public Animator[] OldAnimators { get; }
        public HumanLocatorController[] Hands { get; }
        public Animator[] HandAnimators { get; }
        public Sink[] LeaderSkillSinks { get; }
        public Sink SelectingLeaderSkillSink { get; }
        public Transform[] SelectableLeaderSkillLocators { get; }
        public Camera Camera { get; }
        public CameraController CameraController { get; }

        public ILeaderSkillMaster[] LeaderSkills { get; } = { new LeaderSkillMaster(), new LeaderSkillMaster(), new LeaderSkillMaster() };

        /// <summary>
        /// The leader skills' view models, as the game's data would give them: the view prefab and a name.
        /// </summary>
        public IViewModel GetLeaderSkillViewModel(ILeaderSkillMaster leaderSkill)
        {
            // The name is the skill's index in LeaderSkills, matched by reference since
            // LeaderSkillMaster has no Equals of its own: LeaderSkills[2] gives "Skill2", and a
            // master not in the array gives "Skill-1".
            return new ViewModel(new Dictionary<string, object> { { "ViewPrefab", m_LeaderSkillViewPrefab }, { "Name", $"Skill{Array.IndexOf(LeaderSkills, leaderSkill)}" } });
        }

        private static GameObject Child(GameObject parent, string name, float x = 0f, float y = 0f, float z = 0f)
        {
            var child = new GameObject(name);
            // SetParent with false keeps local values, and the next line sets the position
            // relative to the parent, so the default arguments put the child at its parent's
            // origin.
            child.transform.SetParent(parent.transform, false);
            child.transform.localPosition = new Vector3(x, y, z);
            return child;
        }

        private static MeshRenderer Renderer(GameObject obj, string materialName)
        {
            var renderer = obj.AddComponent<MeshRenderer>();
            // Each call makes a new material, so no two renderers built here share one.
            renderer.sharedMaterial = new Material(materialName);
            return renderer;
        }
    }
}
