// Stand-in for the Unity engine's rendering classes (a host program and a renderer; not rebuilt):
// they hold what the scripts give them. Nothing is drawn; Graphics.DrawMesh records its calls in
// Engine.DrawCalls for the host to read.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Vector3[] normals = new Vector3[0];

        /// <summary>Nothing is culled without a renderer, so bounds are not kept.</summary>
        public void RecalculateBounds()
        {
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = new Color(1, 1, 1);

        public Material(Shader shader)
        {
            this.shader = shader;
        }
    }

    public class Renderer : Component
    {
        public Material material;
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Camera : Behaviour
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public static class Graphics
    {
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer)
        {
            Engine.DrawCalls.Add(new Engine.DrawCall { mesh = mesh, position = position, rotation = rotation, material = material, layer = layer });
        }
    }
}
