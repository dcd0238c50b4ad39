// Stands in for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer and
// ParticleSystem (Unity engine rendering and particle modules): they keep their materials, points
// and play state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_SharedMaterial = new Material();
        int m_MaterialOwnerId;   // instance id of the renderer whose own copy m_SharedMaterial is (not a copy's)

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => m_SharedMaterial;
            set { m_SharedMaterial = value; m_MaterialOwnerId = 0; }
        }

        // Like Unity: the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (m_MaterialOwnerId != GetInstanceID())
                {
                    m_SharedMaterial = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material();
                    m_MaterialOwnerId = GetInstanceID();
                }
                return m_SharedMaterial;
            }
            set { m_SharedMaterial = value; m_MaterialOwnerId = GetInstanceID(); }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> m_Positions = new List<Vector3>();

        public float widthMultiplier { get; set; } = 1f;

        public int positionCount
        {
            get => m_Positions.Count;
            set
            {
                while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
                if (m_Positions.Count > value) m_Positions.RemoveRange(value, m_Positions.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < m_Positions.Count) m_Positions[index] = position;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Clear() { }
        public bool IsAlive() => isPlaying;
    }
}
