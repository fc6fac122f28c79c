/*
 * A single leader-skill icon: SetIsSelected toggles the _UseOutLine shader int on its own material
 * instance, and Dispose destroys the GameObject.
 */
using HeavisideCreations;
using UnityEngine;

namespace Fensalix.BoardGame.Animals.View
{
    internal sealed class LeaderSkillView : MonoBehaviourEx, ILeaderSkillView
    {
        [SerializeField] private MeshRenderer m_Renderer = default;

        private Material m_Material;

        public void Dispose()
        {
            Destroy(gameObject);
        }

        public void SetIsSelected(bool isSelected)
        {
            // Renderer.material clones the shared material on first access, so the clone is
            // fetched once, lazily, and destroyed in OnDestroy.
            if (m_Material == null)
            {
                m_Material = m_Renderer.material;
            }

            m_Material.SetInt("_UseOutLine", isSelected ? 1 : 0);
        }

        private void OnDestroy()
        {
            Destroy(m_Material);
            m_Material = null;
        }
    }
}
