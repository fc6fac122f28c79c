/*
 * Clones the chip template under its own transform, keeps each clone in a list and destroys them
 * all on Clear. Chip.SetType hides the chip for Disable and otherwise shows it with the material
 * at the type's index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fensalix.Prop
{
    internal sealed class ChipCollection : MonoBehaviour, IChipCollection
    {
        [SerializeField] private GameObject m_ChipPrefab = default;

        private readonly List<Chip> m_Chips = new List<Chip>();

        public IChip CreateChip()
        {
            var chip = Instantiate(m_ChipPrefab, transform).GetComponent<Chip>();
            m_Chips.Add(chip);
            return chip;
        }

        public void Clear()
        {
            foreach (var chip in m_Chips)
            {
                Destroy(chip.gameObject);
            }
            m_Chips.Clear();
        }
    }

    internal sealed class Chip : MonoBehaviour, IChip
    {
        [SerializeField] private MeshRenderer m_Renderer = default;
        /// <summary>
        /// ChipType ごとのマテリアル。
        /// </summary>
        [SerializeField] private Material[] m_Materials = default;

        public Transform Transform => transform;

        public void SetType(ChipType type)
        {
            // Disable (4) only deactivates the object and leaves the old material, so m_Materials
            // needs entries for indexes 0 to 3 only.
            gameObject.SetActive(type != ChipType.Disable);
            if (type != ChipType.Disable)
            {
                m_Renderer.sharedMaterial = m_Materials[(int)type];
            }
        }
    }
}
