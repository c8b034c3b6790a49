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
        public float fieldOfView = 60f;
        /// <summary>Width over height; Unity takes the screen's, and there is no screen here.</summary>
        public float aspect = 16f / 9f;

        /// <summary>
        /// Unity's is the first enabled camera tagged "MainCamera"; the scripts set no tags, so it is
        /// the first enabled camera on an active object.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.activeInHierarchy)
                        return camera;
                }
                return null;
            }
        }

        /// <summary>Perspective projection: x, y in 0..1 inside the view, z the distance along forward.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = p.z * (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3(0.5f + p.x / (halfHeight * aspect) / 2, 0.5f + p.y / halfHeight / 2, p.z);
        }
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
