/*
 * Checks the effect helpers on freshly built game objects. It reads back the area-effect mesh
 * generator's shape outputs, the cone and blob-shadow components after an engine tick, the
 * coordinate label's text, and two hierarchy searches in EffectUtilities. Each test starts from
 * the empty engine the base class provides and ticks only where a component must run its per-frame
 * update. Child() nests objects while every parent is still at the origin and unrotated, so local
 * and world positions agree when a child is attached.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests : EngineTest
{
    /// <summary>
    /// Uses the parent setter, which keeps the child's world position, so a new object under an
    /// unmoved parent keeps a zero localPosition.
    /// </summary>
    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    [Theory]
    // radius1, radius2, offset, distance, vertices, triangles, isCircle, nearZ, farZ, centerZ, radius
    [InlineData(0.05f, 0.05f, 1f, 0f, 120, 40, true, 0.9f, 1.1f, 1f, 0.1f)]      // point
    [InlineData(0.1f, 0.05f, 1f, 2f, 126, 44, false, 0.9f, 3.1f, 2f, 0.1f)]       // thin capsule
    [InlineData(2f, 1f, 1f, 0.5f, 200, 120, true, -1f, 3f, 1f, 2f)]              // circle
    [InlineData(0.05f, 1f, 0f, 3f, 168, 86, false, -0.1f, 4f, 1.95f, 1f)]        // one thin end
    [InlineData(1f, 2f, 0f, 2f, 210, 128, false, -1f, 4f, 1.5f, 2f)]             // normal
    public void AreaMeshIsSizedForItsShape(float r1, float r2, float offset, float distance, int vertices, int triangles,
        bool isCircle, float nearZ, float farZ, float centerZ, float radius)
    {
        Material material = new Material(Shader.Find("Unlit"));
        bool areaIsCircle;
        float areaNearZ, areaFarZ, areaCenterZ, areaRadius;
        GameObject go = EffectAreaMeshGenerator.CreateAreaEffectMeshGameObject(material, r1, r2, offset, distance,
            out areaIsCircle, out areaNearZ, out areaFarZ, out areaCenterZ, out areaRadius);

        Mesh mesh = go.GetComponent<MeshFilter>().mesh;
        Assert.Same(material, go.GetComponent<MeshRenderer>().material);
        Assert.Equal(vertices, mesh.vertices.Length);
        // mesh.triangles holds three indices per triangle, so the 40 triangles of the point row
        // mean 120 indices, each of which must lie inside the vertex array.
        Assert.Equal(triangles * 3, mesh.triangles.Length);
        Assert.All(mesh.triangles, i => Assert.InRange(i, 0, vertices - 1));
        // Every vertex sits at height 0.25, so the area lies flat at that height whatever its
        // shape.
        Assert.All(mesh.vertices, v => Assert.Equal(0.25f, v.y));
        Assert.Equal(isCircle, areaIsCircle);
        // For the circle rows the reported span is the centre plus and minus the radius: 1 ± 0.1
        // gives 0.9 to 1.1, and 1 ± 2 gives −1 to 3.
        Assert.Equal(nearZ, areaNearZ, 3);
        Assert.Equal(farZ, areaFarZ, 3);
        Assert.Equal(centerZ, areaCenterZ, 3);
        Assert.Equal(radius, areaRadius, 3);
    }

    [Fact]
    public void ConeIsDrawnAroundTheObjectsForward()
    {
        GameObject go = new GameObject("Cone");
        go.transform.position = new Vector3(2, 0, 0);
        go.transform.rotation = Quaternion.Euler(0, 90, 0);
        go.AddComponent<ConeOfEffect>();

        // One tick lets the cone component run and queue exactly one draw, which is read back from
        // Engine.DrawCalls.
        Engine.Tick();

        Engine.DrawCall call = Assert.Single(Engine.DrawCalls);
        // The draw's material alpha is 64 out of 255, compared to three decimals.
        Assert.Equal(64 / 255f, call.material.color.a, 3);
        Vector3[] v = call.mesh.vertices;
        Assert.Equal(40, v.Length);
        // Facing +X, the fan runs from 30 to 150 degrees measured from +Z toward +X.
        Assert.True(Vector3.Distance(new Vector3(2 + 0.25f, 0, 0.433f), v[0]) < 0.001f);
        // The first vertex lies 0.5 from the object at 30 degrees (0.5·sin 30 = 0.25 along x,
        // 0.5·cos 30 ≈ 0.433 along z), and this later vertex lies 10 away at 150 degrees (10·sin
        // 150 = 5, 10·cos 150 ≈ −8.66), both offset by the object's x of 2.
        Assert.True(Vector3.Distance(new Vector3(2 + 5f, 0, -8.66f), v[4 * 9 + 2]) < 0.01f);
    }

    [Fact]
    public void BlobShadowFollowsTheBonesAtAFixedHeight()
    {
        GameObject character = new GameObject("Character");
        GameObject hip = Child(character, "Hip");
        GameObject spine = Child(hip, "Spine");
        GameObject chest = Child(spine, "Chest");
        GameObject shadow = Child(character, "Shadow");
        character.AddComponent<BlobShadow>().shadowObject = shadow;

        Engine.Tick();
        // After the first tick the shadow's local x scale is 0.7, checked to five decimals.
        Assert.Equal(0.7f, shadow.transform.localScale.x, 5);

        character.transform.position = new Vector3(3, 5, 0);
        hip.transform.localPosition = new Vector3(0, 1, 3);
        spine.transform.localPosition = new Vector3(3, 1, 0);
        Engine.Tick();

        // Hip (3, 6, 3), spine (6, 7, 3), chest (6, 7, 3).
        Vector3 p = shadow.transform.position;
        // The shadow takes the mean x and z of hip, spine and chest: x = (3 + 6 + 6) / 3 = 5 and z
        // = (3 + 3 + 3) / 3 = 3, written as .3333 times 15 and 9, while its height stays 0.12
        // whatever the bones' y.
        Assert.Equal(.3333f * 15, p.x, 4);
        Assert.Equal(0.12f, p.y, 4);
        Assert.Equal(.3333f * 9, p.z, 4);
    }

    [Fact]
    public void CoordinateLabelShowsTheWorldXAndZ()
    {
        GameObject go = new GameObject("Coords");
        go.AddComponent<CoordVisUpdater>();
        go.transform.position = new Vector3(1.5f, 2, -3);
        // The label shows world x and z only, so the y of 2 is dropped; whole numbers print
        // without decimals, as "(4, 7)" shows.
        Engine.Tick();
        Assert.Equal("(1.5, -3)", go.GetComponent<TextMesh>().text);

        go.transform.position = new Vector3(4, 0, 7);
        Engine.Tick();
        Assert.Equal("(4, 7)", go.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void RendererSearchSkipsANestedHipOnlyWhenAsked()
    {
        GameObject root = new GameObject("Root");
        GameObject body = Child(root, "Body");
        GameObject hip = Child(body, "Hip");
        GameObject leg = Child(hip, "Leg");
        GameObject other = Child(root, "Other");
        foreach (GameObject go in new[] { body, hip, leg, other })
            go.AddComponent<MeshRenderer>().material = new Material(Shader.Find(go == other ? "Unlit" : "Toon"));

        List<Renderer> all = new List<Renderer>();
        // Without the flag the search returns every renderer whose shader is Toon, children ahead
        // of their parents, giving Leg, Hip, Body; Other is left out for its Unlit shader.
        EffectUtilities.GetRenderersWithShader(root.transform, all, "Toon");
        Assert.Equal(new[] { "Leg", "Hip", "Body" }, all.Select(r => r.name));

        List<Renderer> skin = new List<Renderer>();
        // With the flag set, the object named Hip and everything under it are skipped, leaving
        // only Body.
        EffectUtilities.GetRenderersWithShader(root.transform, skin, "Toon", true);
        Assert.Equal(new[] { "Body" }, skin.Select(r => r.name));
    }

    [Fact]
    public void FindChildRecursiveSearchesDepthFirst()
    {
        GameObject root = new GameObject("Target");
        GameObject a = Child(root, "A");
        GameObject deep = Child(Child(a, "B"), "Target");
        Child(root, "Target");

        // The root is itself named Target but is not returned, so the search looks only below it.
        // The Target under A and B is found ahead of the direct child added later, so each child
        // is searched fully, in order, before the next.
        Assert.Same(deep.transform, EffectUtilities.FindChildRecursive(root.transform, "Target"));
        Assert.Null(EffectUtilities.FindChildRecursive(root.transform, "Missing"));
    }
}
