/*
 * Builds the example scene through SceneBuilder and initializes its situation view the way the
 * program does. It then gives the tests shortcuts: card views made through the view's own
 * collection, world positions of hand locators and old-animator anchors, a stock place, and chip
 * materials read back as names. Test parallelization is turned off for the whole assembly.
 */
using System.Linq;
using Example;
using Fensalix.BoardGame.Animals.Model;
using Fensalix.BoardGame.Animals.View;
using Fensalix.Character;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The example's scene, initialized as the program does it.
    /// </summary>
    internal sealed class Board
    {
        /// <summary>
        /// Scene is set by its property initializer, which runs before this body, so the view
        /// already exists here.
        /// </summary>
        public Board(ClerkPosition clerkPosition = ClerkPosition.Self)
        {
            View.InitializeView(clerkPosition, Scene.CardAnimatorCollection, Scene.GetLeaderSkillViewModel);
        }

        public SceneBuilder Scene { get; } = new SceneBuilder();
        public ISituationView View => Scene.SituationView;
        public ISituationCardView CardView => View.SituationCardView;

        public ICardView Card(int index, int type = 0) => CardView.CardViewCollection.CreateCardView(new CardModel(index, new CardMaster(type)));

        /// <summary>
        /// Indexes run from 0 to count - 1, and every card gets master type 0.
        /// </summary>
        public ICardView[] Cards(int count) => Enumerable.Range(0, count).Select(index => Card(index)).ToArray();

        public Vector3 HandLocator(int hand, string name) => Scene.Hands[hand].transform.Find(name).position;

        public Vector3 Anchor(int animator, int index) => Scene.OldAnimators[animator].transform.Find($"Anchor{index}").position;

        /// <summary>
        /// Tests compare a card with this position when they expect it not to have moved.
        /// </summary>
        public Vector3 CardOrigin => Scene.CardCollection.transform.position;

        /// <summary>
        /// A stock place, for the board at the player's side.
        /// </summary>
        public static Vector3 StockPlace(int line, int index) => new Vector3(-0.965f + 1.1198344f - 0.02f * index, 1.0010672f, 0.74f - 0.11f * line);

        public string[] Chips()
        {
            var chips = Scene.ChipCollection.transform;
            // Reads sharedMaterial, not material: in this scene's MeshRenderer, reading material
            // makes a copy and renames sharedMaterial with an " (Instance)" suffix, which would
            // change later reads. Inactive chips read as "Disable".
            return Enumerable.Range(0, chips.childCount).Select(i => chips.GetChild(i))
                .Select(chip => chip.gameObject.activeSelf ? chip.GetComponent<MeshRenderer>().sharedMaterial.name : "Disable").ToArray();
        }

        public static void AssertAt(Vector3 expected, Vector3 actual)
        {
            // With a precision, xUnit rounds both values to four decimal places before comparing
            // them.
            Assert.Equal(expected.x, actual.x, 4);
            Assert.Equal(expected.y, actual.y, 4);
            Assert.Equal(expected.z, actual.z, 4);
        }

        public static void AssertAt(Vector3 expected, ICardView card) => AssertAt(expected, card.InstructionLocator.WorldPosition);
    }
}
