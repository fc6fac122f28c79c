// Stand-in for UnityEngine's MeshRenderer, Material and Camera: they keep their values, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Material : Object
    {
        private readonly Dictionary<string, int> m_Ints;

        public Material(string name)
        {
            this.name = name;
            m_Ints = new Dictionary<string, int>();
        }

        public Material(Material source)
        {
            name = source.name + " (Instance)";
            m_Ints = new Dictionary<string, int>(source.m_Ints);
        }

        public void SetInt(string name, int value) => m_Ints[name] = value;

        public int GetInt(string name) => m_Ints.TryGetValue(name, out var value) ? value : 0;
    }

    public sealed class MeshRenderer : Component
    {
        private Material m_Instance;

        [field: SerializeField]
        public Material sharedMaterial { get; set; }

        /// <summary>
        /// This renderer's own copy of its material, made on first use.
        /// </summary>
        public Material material
        {
            get
            {
                if (m_Instance == null)
                {
                    sharedMaterial = m_Instance = new Material(sharedMaterial);
                }
                return m_Instance;
            }
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
    }
}
