// Stand-in for Unity's Renderer, ParticleSystemRenderer and LineRenderer: state only. A renderer holds its materials (a
// blank renderer one blank material) and, as in Unity, material and materials hand out this renderer's own copies of them
// on first use, so colouring one object leaves the prefab and its other copies alone.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material[] m_Materials = { new Material { name = "Default-Material" } };

        public Material material { get { return materials.Length > 0 ? m_Materials[0] : null; } }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                    if (m_Materials[i] != null && m_Materials[i].owner != this)
                        m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)", owner = this };
                return (Material[])m_Materials.Clone();
            }
        }
    }

    public class ParticleSystemRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, Math.Max(0, value)); }
        }

        public Vector3 GetPosition(int index) { return positions[index]; }

        public void SetPositions(Vector3[] newPositions)
        {
            Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));
        }
    }
}
