/*
 * Clones card templates under its own transform and tracks each clone by a caller-given id, so
 * cards can be destroyed one at a time or all at once. Each Card builds its locator tables in
 * Awake, and on its first flag change takes its own copy of the renderer's material, so shader
 * flags affect that card alone; that copy is destroyed with the card.
 */
using System.Collections.Generic;
using HeavisideCreations.Graphics.Locator;
using UnityEngine;

namespace Fensalix.Prop
{
    internal sealed class CardCollection : MonoBehaviour, ICardCollection
    {
        [SerializeField] private GameObject[] m_CardPrefabs = default;

        private readonly Dictionary<int, Card> m_Cards = new Dictionary<int, Card>();

        public Transform Transform => transform;

        public ICard CreateCard(int id, int type)
        {
            // type indexes m_CardPrefabs directly, so it must lie within the template array.
            var card = Instantiate(m_CardPrefabs[type], transform).GetComponent<Card>();
            // A duplicate id makes Add throw ArgumentException.
            m_Cards.Add(id, card);
            return card;
        }

        public void DisposeCard(int id)
        {
            // An unknown id throws KeyNotFoundException; Unity destroys the object at the end of
            // the frame, but the id is freed at once and can be reused.
            Destroy(m_Cards[id].gameObject);
            m_Cards.Remove(id);
        }

        public void Clear()
        {
            foreach (var card in m_Cards.Values)
            {
                Destroy(card.gameObject);
            }
            m_Cards.Clear();
        }
    }

    internal sealed class Card : MonoBehaviour, ICard
    {
        [SerializeField] private MeshRenderer m_Renderer = default;
        [SerializeField] private Transform m_InstructionLocator = default;

        private Material m_Material;

        public IReadOnlyDictionary<string, ILocator> Locators { get; private set; }
        public IReadOnlyDictionary<string, ILocatorBinder> LocatorBinders { get; private set; }

        private void Awake()
        {
            Locators = new Dictionary<string, ILocator> { { "Instruction", LocatorFactory.Create(m_InstructionLocator) } };
            LocatorBinders = new Dictionary<string, ILocatorBinder> { { "", new TransformLocatorBinder(transform) } };
        }

        public void SetIsSelectable(bool isSelectable)
        {
            SetFlag("_IsSelectable", isSelectable);
        }

        public void SetIsSelected(bool isSelected, bool isHand)
        {
            SetFlag("_UseOutLine", isSelected);
            SetFlag("_IsHand", isHand);
        }

        private void SetFlag(string name, bool value)
        {
            if (m_Material == null)
            {
                // The first read of material gives this renderer its own copy; keeping it lets
                // OnDestroy destroy the copy, which Unity does not do when the object goes.
                m_Material = m_Renderer.material;
            }

            // Shader flags are set as int 1 for true and 0 for false.
            m_Material.SetInt(name, value ? 1 : 0);
        }

        private void OnDestroy()
        {
            Destroy(m_Material);
            m_Material = null;
        }
    }
}
