// Stand-in for UnityEngine rendering assets (Unity engine): Texture, Texture2D, Sprite, Mesh, MeshFilter, Material.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        internal byte[] data;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        internal bool LoadImage(byte[] bytes)
        {
            data = bytes;
            if (bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
                height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
            }
            return bytes != null && bytes.Length > 0;
        }
    }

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
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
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
