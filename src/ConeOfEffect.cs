/*
 * Draws a flat fan-shaped band on the horizontal plane around the object, from distMin to distMax
 * and spanning angleFov degrees to each side of its facing. Start builds a mesh sized for quality
 * segments of four vertices and two triangles each, and makes a translucent yellow material when
 * none is assigned. Update rewrites every vertex in world space and submits the mesh with
 * Graphics.DrawMesh at the origin, so no renderer component is needed. OnDestroy frees the mesh
 * and any material the component created.
 */
using UnityEngine;

public class ConeOfEffect : MonoBehaviour
{
    public Material material;
    private Mesh mesh;
    private bool ownsMaterial;

    public int quality = 10;
    [HideInInspector]
    public float angleFov = 60;
    [HideInInspector]
    public float distMin = 0.5f;
    [HideInInspector]
    public float distMax = 10;

    private void Start()
    {
        if (material == null)
        {
            material = new Material(Shader.Find("Transparent/Diffuse"));
            material.color = new Color32(255, 255, 0, 64);
            ownsMaterial = true;
        }

        mesh = new Mesh();
        // Normals and UVs are set only here, sized 4 * quality to match the vertex arrays that
        // Update assigns.
        mesh.vertices = new Vector3[4 * quality];
        mesh.triangles = new int[6 * quality];
        Vector3[] normals = new Vector3[4 * quality];
        Vector2[] uv = new Vector2[4 * quality];
        for (int i = 0; i < uv.Length; i++)
        {
            uv[i] = new Vector2(0, 0);
        }
        for (int i = 0; i < normals.Length; i++)
        {
            normals[i] = new Vector3(0, 1, 0);
        }

        mesh.uv = uv;
        mesh.normals = normals;
    }

    private void Update()
    {
        float forwardAngle = GetForwardAngle();
        // angleFov is a half-angle: 60 gives a 120-degree fan, and with quality 10 each segment
        // covers 12 degrees.
        float left = forwardAngle - angleFov;
        float right = forwardAngle + angleFov;
        float spacingAngle = (right - left) / quality;

        float leftAngle = left, rightAngle = left + spacingAngle;

        Vector3 leftPos = Vector3.zero, rightPos = Vector3.zero, leftPosFar = Vector3.zero, rightPosFar = Vector3.zero;
        Vector3[] pos = new Vector3[4 * quality];
        int[] ind = new int[6 * quality];

        for (int i = 0; i < quality; i++)
        {
            // Sine gives x and cosine gives z, so 0 degrees points along +z and larger angles turn
            // toward +x.
            Vector3 leftDir = new Vector3(Mathf.Sin(Mathf.Deg2Rad * leftAngle), 0, Mathf.Cos(Mathf.Deg2Rad * leftAngle));
            Vector3 rightDir = new Vector3(Mathf.Sin(Mathf.Deg2Rad * rightAngle), 0, Mathf.Cos(Mathf.Deg2Rad * rightAngle));

            // leftPos and rightPos are the near and far points on the segment's left edge, and
            // leftPosFar and rightPosFar are the near and far points on its right edge.
            leftPos = transform.position + leftDir * distMin;
            rightPos = transform.position + leftDir * distMax;
            leftPosFar = transform.position + rightDir * distMin;
            rightPosFar = transform.position + rightDir * distMax;

            int iLeft = 4 * i;
            int iRight = 4 * i + 1;
            int iLeftFar = 4 * i + 2;
            int iRightFar = 4 * i + 3;

            // Slots run near-left, far-left, far-right, near-right, so triangles 0-1-2 and 2-3-0
            // split the quad along its diagonal.
            pos[iLeft] = leftPos;
            pos[iRight] = rightPos;
            pos[iLeftFar] = rightPosFar;
            pos[iRightFar] = leftPosFar;

            ind[6 * i] = iLeft;
            ind[6 * i + 1] = iRight;
            ind[6 * i + 2] = iLeftFar;
            ind[6 * i + 3] = iLeftFar;
            ind[6 * i + 4] = iRightFar;
            ind[6 * i + 5] = iLeft;

            leftAngle += spacingAngle;
            rightAngle += spacingAngle;
        }

        mesh.vertices = pos;
        mesh.triangles = ind;
        mesh.RecalculateBounds();

        // Vertices already include transform.position, so the mesh is drawn with an identity
        // transform.
        Graphics.DrawMesh(mesh, Vector3.zero, Quaternion.identity, material, 0);
    }

    private void OnDestroy()
    {
        // The mesh and the fallback material are made here, so they go with the component.
        Destroy(mesh);
        if (ownsMaterial)
            Destroy(material);
    }

    private float GetForwardAngle()
    {
        // Example: forward along +z gives atan2(1, 0) = 90 and a result of 0; forward along +x
        // gives 0 and a result of 90, which matches the sine/cosine convention in Update.
        return 90 - Mathf.Rad2Deg * Mathf.Atan2(transform.forward.z, transform.forward.x);
    }
}
