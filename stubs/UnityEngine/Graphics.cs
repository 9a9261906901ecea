// Stand-in for UnityEngine rendering assets (Unity engine): Texture, Texture2D, Sprite, Mesh, MeshFilter, Material.
namespace UnityEngine
{
    public class Texture : Object { }
    // An image the hub only shows: its bytes are not decoded.
    public class Texture2D : Texture { }

    public sealed class Sprite : Object { }
    public class Material : Object { }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) m_Mesh = new Mesh();
                else if (!m_Mesh.name.EndsWith(" Instance"))
                    m_Mesh = new Mesh { name = m_Mesh.name + " Instance", vertices = (Vector3[])m_Mesh.vertices.Clone(), colors32 = (Color32[])m_Mesh.colors32.Clone() };
                return m_Mesh;
            }
            set => m_Mesh = value;
        }
    }
}
