/*
 * Builds a flat, upward-facing mesh that outlines an area on the ground. The area is either a
 * single circle or the hull of two circles on the Z axis, the first centered at offset and the
 * second at offset plus distance, each drawn as a border ring of borderThickness around a filled
 * center. CreateAreaEffectMeshGameObject wraps CreateAreaEffectMesh in a new GameObject with a
 * MeshFilter and MeshRenderer. CreateAreaEffectMesh first picks one of five shape cases from the
 * radii and distance, which fixes the vertex and index counts and the Z extents returned through
 * the out parameters. It then fills the arrays in a layout that must match those counts exactly,
 * and UV v marks each vertex's place across the band.
 */
using UnityEngine;

/// <summary>
/// Holds no state; every call builds new objects.
/// </summary>
public static class EffectAreaMeshGenerator
{
    /// <summary>
    /// Default width of the border ring; a radius at or below it is too small for a filled center
    /// and is drawn as a plain fan instead.
    /// </summary>
    const float defaultBorderThickness = 0.1f;
    /// <summary>
    /// Default wedge count: each arc of a two-circle shape gets this many wedges, while a lone
    /// circle gets twice as many to cover the full turn.
    /// </summary>
    const int defaultNumberSegments = 20;

    //***** Methods Public
    public static GameObject CreateAreaEffectMeshGameObject(Material material, 
        float radius1, float radius2, float offset, float distance,
        out bool areaIsCircle, out float areaNearZ, out float areaFarZ, out float areaCenterZ, out float areaRadius,
        float borderThickness = defaultBorderThickness, int numberSegments = defaultNumberSegments)
    {
        // Created at the scene root; the out values pass straight through from
        // CreateAreaEffectMesh, so callers get the mesh and its Z extents from one call.
        GameObject newGameObject = new GameObject();

        newGameObject.AddComponent<MeshFilter>();
        newGameObject.GetComponent<MeshFilter>().mesh = CreateAreaEffectMesh(
            radius1, radius2, offset, distance, out areaIsCircle, out areaNearZ, out areaFarZ, out areaCenterZ, out areaRadius,
            borderThickness, numberSegments);

        newGameObject.AddComponent<MeshRenderer>();
        newGameObject.GetComponent<MeshRenderer>().material = material;

        // Local position and rotation are reset to zero, so once parented the mesh coordinates
        // read directly in the parent's frame.
        newGameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        newGameObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);

        return newGameObject;
    }


    /// <summary>
    /// Returns a new Mesh and reports through the out parameters whether the result is one circle,
    /// plus its nearest, farthest and middle Z and its largest radius; these come from the case
    /// analysis, not from the finished vertices.
    /// </summary>
    public static Mesh CreateAreaEffectMesh(float radius1, float radius2, float offset, float distance,
        out bool areaIsCircle, out float areaNearZ, out float areaFarZ, out float areaCenterZ, out float areaRadius,
        float borderThickness = defaultBorderThickness, int numberSegments = defaultNumberSegments)
    {
        //Origin position is on ground at center of effect area

        Mesh result = new Mesh();

        // Both counts are set per case below and are counted in triangles, so the index array is
        // three times the triangle count.
        int numberOfVertices;
        int numberOfTriangleIndices;

        // Every vertex gets this same height, so the mesh is flat and lifted 0.25 above the
        // origin's plane.
        float yCoord = 0.25f;

        // Both radii are no wider than the border and there is no forward separation: a solid disc
        // of radius borderThickness at offset, made of 2 × numberSegments wedges of 3 vertices
        // each, which is 120 vertices and 40 triangles at the default 20.
        if (radius1 <= borderThickness && radius2 <= borderThickness && distance <= 0.0f)
        {
            numberOfVertices = numberSegments * 6;
            numberOfTriangleIndices = numberSegments * 2;

            areaIsCircle = true;
            areaNearZ = offset - borderThickness;
            areaFarZ = offset + borderThickness;
            areaCenterZ = offset;
            areaRadius = borderThickness;
        }
        else if (radius1 <= borderThickness && radius2 <= borderThickness)  // Constantly thick area from front to back but no colored center and no side pieces
        {
            // Both ends are thin: each arc is a plain fan of 3 vertices per wedge and the joining
            // band is two quads over 6 vertices, so 20 segments give 60 + 6 + 60 = 126 vertices
            // and 20 + 4 + 20 = 44 triangles.
            numberOfVertices = numberSegments * 3 + 3 * 2 + numberSegments * 3;
            numberOfTriangleIndices = numberSegments * 1 + 2 * 2 + numberSegments * 1;

            areaIsCircle = false;
            areaNearZ = offset - borderThickness;
            // Z extents reach one border width beyond each center; for example offset 1, distance
            // 4 and border 0.1 give near 0.9, far 5.1 and center 3.
            areaFarZ = offset + distance + borderThickness;
            areaCenterZ = 0.5f * (areaNearZ + areaFarZ);
            areaRadius = borderThickness;
        }
        else if (radius1 >= radius2 + distance || radius2 >= radius1 + distance || distance <= 0.0f)
        {
            // One circle encloses the other, or there is no forward separation, so a single circle
            // is drawn: 2 × numberSegments wedges of 5 vertices and 3 triangles each, which is 200
            // vertices and 120 triangles at the default 20.
            numberOfVertices = numberSegments * 10;
            numberOfTriangleIndices = numberSegments * 6;

            areaIsCircle = true;
            // The enclosing circle supplies the center; for example radius1 3, radius2 1, distance
            // 1 and offset 0 pass 3 >= 2, so the center is 0, the radius 3, near -3 and far 3.
            if (radius1 >= radius2 + distance)
                areaCenterZ = offset;
            else
                areaCenterZ = offset + distance;
            areaRadius = Mathf.Max(radius1, radius2);
            areaNearZ = areaCenterZ - areaRadius;
            areaFarZ = areaCenterZ + areaRadius;
        }
        else if (radius1 <= borderThickness || radius2 <= borderThickness) // Thick area from front to back but no colored center and some side pieces
        {
            // Exactly one end is thin: one arc uses 3-vertex wedges and the other 5-vertex wedges,
            // and the joining band has 8 vertices and 6 triangles, so 20 segments give 60 + 8 +
            // 100 = 168 vertices and 20 + 6 + 60 = 86 triangles.
            numberOfVertices = numberSegments * 3 + 2 * 4 + numberSegments * 5;
            numberOfTriangleIndices = numberSegments * 1 + 2 * 3 + numberSegments * 3;

            areaIsCircle = false;
            // The thin end is still padded out to one border width when computing near and far Z.
            areaNearZ = offset - Mathf.Max(radius1, borderThickness);
            areaFarZ = offset + distance + Mathf.Max(radius2, borderThickness);
            areaCenterZ = 0.5f * (areaNearZ + areaFarZ);
            areaRadius = Mathf.Max(radius1, radius2);
        }
        else // Normal situation
        {
            // Two bordered circles joined by a band: each arc has 5 vertices and 3 triangles per
            // wedge, and the band has 10 vertices in five pairs forming 4 quads, so 20 segments
            // give 210 vertices and 128 triangles.
            numberOfVertices = numberSegments * 5 + 2 * 5 + numberSegments * 5;
            numberOfTriangleIndices = numberSegments * 3 + 2 * 4 + numberSegments * 3;

            areaIsCircle = false;
            // For example radius1 1, radius2 2, offset 3 and distance 2 give near 2, far 7, center
            // 4.5 and radius 2.
            areaNearZ = offset - radius1;
            areaFarZ = offset + distance + radius2;
            areaCenterZ = 0.5f * (areaNearZ + areaFarZ);
            areaRadius = Mathf.Max(radius1, radius2);
        }


        // Sizes come from the case counts above, and the writes below use fixed per-case offsets
        // into these arrays, so any change to a layout must change the matching counts too.
        Vector3[] vertices = new Vector3[numberOfVertices];
        int[] triangleIndices = new int[numberOfTriangleIndices * 3];
        Vector3[] normals = new Vector3[numberOfVertices];
        Vector2[] uv = new Vector2[numberOfVertices];

        // Every UV starts at (0,0); the layout below overwrites the UVs of the vertices it places.
        for (int i = 0; i < uv.Length; i++)
            uv[i] = new Vector2(0, 0);

        // All normals are pointing straight up
        for (int i = 0; i < normals.Length; i++)
            normals[i] = new Vector3(0, 1, 0);

        // This is the same single-circle test as the third case; the first case also has distance
        // <= 0, so it lands here too.
        if (radius1 >= radius2 + distance || radius2 >= radius1 + distance || distance <= 0.0f
            || (radius1 <= borderThickness && radius2 <= borderThickness && distance <= 0.0f))
        {
            float radiusOfCircle;
            float offsetAlongEffectZ;

            // The first circle is used when radius1 >= radius2 + distance; every other input here,
            // including distance <= 0 cases that fail that test, uses the second circle at offset
            // + distance.
            if (radius1 >= radius2 + distance)
            {
                offsetAlongEffectZ = offset;
                radiusOfCircle = radius1;
            }
            else
            {
                offsetAlongEffectZ = offset + distance;
                radiusOfCircle = radius2;
            }

            // A circle narrower than the border is widened to it, which leaves an inner radius of
            // zero and sends it to the thin fan layout below.
            if(radiusOfCircle < borderThickness)
                radiusOfCircle = borderThickness;
            float radius1SubstractedBorder = radiusOfCircle - borderThickness;


            // Wedges cover the full turn in 2 × numberSegments equal steps; angles run from +Z
            // toward +X, which is why X uses sine and Z uses cosine.
            for (int i = 0; i < numberSegments * 2; i++)
            {
                float angle1 = 2 * Mathf.PI / (2 * numberSegments) * i;
                float angle2 = angle1 + 2 * Mathf.PI / (2 * numberSegments);

                float outer1X = radiusOfCircle * Mathf.Sin(angle1);
                float outer1Z = offsetAlongEffectZ + radiusOfCircle * Mathf.Cos(angle1);
                float outer2X = radiusOfCircle * Mathf.Sin(angle2);
                float outer2Z = offsetAlongEffectZ + radiusOfCircle * Mathf.Cos(angle2);

                float inner1X = radius1SubstractedBorder * Mathf.Sin(angle1);
                float inner1Z = offsetAlongEffectZ + radius1SubstractedBorder * Mathf.Cos(angle1);
                float inner2X = radius1SubstractedBorder * Mathf.Sin(angle2);
                float inner2Z = offsetAlongEffectZ + radius1SubstractedBorder * Mathf.Cos(angle2);

                int indexFirst = 0;
                int indexFirstForTri = 0;

                // Thin circle: each wedge is one triangle from the center to two rim points, three
                // vertices per wedge with none shared between wedges.
                if (radiusOfCircle <= borderThickness)
                {
                    indexFirst = 3 * i;
                    indexFirstForTri = 3 * i;

                    vertices[indexFirst] = new Vector3(0.0f, yCoord, offsetAlongEffectZ);
                    vertices[indexFirst + 1] = new Vector3(outer2X, yCoord, outer2Z);
                    vertices[indexFirst + 2] = new Vector3(outer1X, yCoord, outer1Z);

                    // The thin fan puts the center at v 0.5 and the rim at v 1, the same values
                    // the bordered layout gives its inner and outer edges.
                    uv[indexFirst] = new Vector2(0.5f, 0.5f);
                    uv[indexFirst + 1] = new Vector2(0, 1);
                    uv[indexFirst + 2] = new Vector2(1, 1);

                    // The order center, angle1 rim, angle2 rim is clockwise seen from above, so
                    // under Unity's clockwise front-face rule the triangle faces up along the
                    // normals.
                    triangleIndices[indexFirstForTri] = indexFirst;
                    triangleIndices[indexFirstForTri + 1] = indexFirst + 2;
                    triangleIndices[indexFirstForTri + 2] = indexFirst + 1;
                }
                else
                {
                    // Bordered circle: five vertices per wedge (center, two inner-edge points and
                    // two outer-edge points) and nine indices, one fill triangle plus two border
                    // triangles.
                    indexFirst = 5 * i;
                    indexFirstForTri = 9 * i;

                    vertices[indexFirst] = new Vector3(0.0f, yCoord, offsetAlongEffectZ);
                    vertices[indexFirst + 1] = new Vector3(inner2X, yCoord, inner2Z);
                    vertices[indexFirst + 2] = new Vector3(inner1X, yCoord, inner1Z);
                    vertices[indexFirst + 3] = new Vector3(outer2X, yCoord, outer2Z);
                    vertices[indexFirst + 4] = new Vector3(outer1X, yCoord, outer1Z);

                    // v is 0 at the center, 0.5 on the inner edge of the border and 1 on the outer
                    // edge, with u at 0 or 1 across the wedge, so a material can tell the fill
                    // from the border.
                    uv[indexFirst] = new Vector2(0.5f, 0.0f);
                    uv[indexFirst + 1] = new Vector2(0.0f, 0.5f);
                    uv[indexFirst + 2] = new Vector2(1.0f, 0.5f);
                    uv[indexFirst + 3] = new Vector2(0.0f, 1.0f);
                    uv[indexFirst + 4] = new Vector2(1.0f, 1.0f);

                    // The first triangle fills the center out to the inner edge; the next two form
                    // the quad between the inner and outer edges.
                    triangleIndices[indexFirstForTri] = indexFirst;
                    triangleIndices[indexFirstForTri + 1] = indexFirst + 2;
                    triangleIndices[indexFirstForTri + 2] = indexFirst + 1;
                    triangleIndices[indexFirstForTri + 3] = indexFirst + 1;
                    triangleIndices[indexFirstForTri + 4] = indexFirst + 4;
                    triangleIndices[indexFirstForTri + 5] = indexFirst + 3;
                    triangleIndices[indexFirstForTri + 6] = indexFirst + 1;
                    triangleIndices[indexFirstForTri + 7] = indexFirst + 2;
                    triangleIndices[indexFirstForTri + 8] = indexFirst + 4;
                }
            }
        }
        else
        {
            // Radii at or below the border are raised to it so each end has at least border width;
            // theta below still uses the raw radii.
            float _radius1 = radius1;
            float _radius2 = radius2;

            if (radius1 <= borderThickness)
                _radius1 = borderThickness;
            if (radius2 <= borderThickness)
                _radius2 = borderThickness;

            int indexFirst = 0;
            int indexFirstForTri = 0;

            // theta is the tilt of the outer tangent lines; the earlier cases guarantee distance >
            // 0 and |radius2 - radius1| < distance, so Asin gets a value below 1. For example
            // radius1 1, radius2 2 and distance 2 give theta = asin(0.5) = 30 degrees.
            float delta_v = Mathf.Abs(radius2 - radius1);
            float theta = Mathf.Asin(delta_v / distance);

            float angle1;
            float angle2;
            // angle1 and angle2 are where the tangent lines touch each circle; in the example they
            // are 120 and 240 degrees, so the first circle's arc covers its back 120 degrees and
            // the second circle's arc the other 240, the larger end getting the wider arc.
            if (radius2 >= radius1)
            {
                angle1 = (Mathf.PI / 2) + theta;
                angle2 = (3 * Mathf.PI / 2) - theta;
            }
            else
            {
                angle1 = (Mathf.PI / 2) - theta;
                angle2 = (3 * Mathf.PI / 2) + theta;
            }
            // The band joining the two arcs is built later at these same two angles.
            float startAngle = angle1;
            float endAngle = angle2;


            float offsetAlongEffectZ;
            float radiusOfCircle;
            float innerRadius2;


            // Generate front part of circle
            offsetAlongEffectZ = offset;
            // radiusOfCircle now holds the first circle's inner border radius and is read again
            // when the band is built.
            radiusOfCircle = _radius1 - borderThickness;
            for (int i = 0; i < numberSegments; i++)
            {
                // The first circle's arc is split into numberSegments equal wedges from angle1 to
                // angle2.
                float thisAngle1 = angle1 + (angle2 - angle1) / (numberSegments - 0) * i;
                float thisAngle2 = angle1 + (angle2 - angle1) / (numberSegments - 0) * (i + 1);

                float outer1X = _radius1 * Mathf.Sin(thisAngle1);
                float outer1Z = offsetAlongEffectZ + _radius1 * Mathf.Cos(thisAngle1);
                float outer2X = _radius1 * Mathf.Sin(thisAngle2);
                float outer2Z = offsetAlongEffectZ + _radius1 * Mathf.Cos(thisAngle2);

                float inner1X = radiusOfCircle * Mathf.Sin(thisAngle1);
                float inner1Z = offsetAlongEffectZ + radiusOfCircle * Mathf.Cos(thisAngle1);
                float inner2X = radiusOfCircle * Mathf.Sin(thisAngle2);
                float inner2Z = offsetAlongEffectZ + radiusOfCircle * Mathf.Cos(thisAngle2);

                indexFirst = 0;
                indexFirstForTri = 0;

                // These are the same wedge layouts as the single circle: a 3-vertex fan when this
                // end is thin, else 5 vertices and 9 indices per wedge, starting at index 0.
                if (_radius1 <= borderThickness)
                {
                    indexFirst = 3 * i;
                    indexFirstForTri = 3 * i;

                    vertices[indexFirst] = new Vector3(0.0f, yCoord, offsetAlongEffectZ);
                    vertices[indexFirst + 1] = new Vector3(outer2X, yCoord, outer2Z);
                    vertices[indexFirst + 2] = new Vector3(outer1X, yCoord, outer1Z);

                    uv[indexFirst] = new Vector2(0.5f, 0.5f);
                    uv[indexFirst + 1] = new Vector2(0, 1);
                    uv[indexFirst + 2] = new Vector2(1, 1);

                    triangleIndices[indexFirstForTri] = indexFirst;
                    triangleIndices[indexFirstForTri + 1] = indexFirst + 2;
                    triangleIndices[indexFirstForTri + 2] = indexFirst + 1;
                }
                else
                {
                    indexFirst = 5 * i;
                    indexFirstForTri = 9 * i;

                    vertices[indexFirst] = new Vector3(0.0f, yCoord, offsetAlongEffectZ);
                    vertices[indexFirst + 1] = new Vector3(inner2X, yCoord, inner2Z);
                    vertices[indexFirst + 2] = new Vector3(inner1X, yCoord, inner1Z);
                    vertices[indexFirst + 3] = new Vector3(outer2X, yCoord, outer2Z);
                    vertices[indexFirst + 4] = new Vector3(outer1X, yCoord, outer1Z);

                    uv[indexFirst] = new Vector2(0.5f, 0.0f);
                    uv[indexFirst + 1] = new Vector2(0.0f, 0.5f);
                    uv[indexFirst + 2] = new Vector2(1.0f, 0.5f);
                    uv[indexFirst + 3] = new Vector2(0.0f, 1.0f);
                    uv[indexFirst + 4] = new Vector2(1.0f, 1.0f);

                    triangleIndices[indexFirstForTri] = indexFirst;
                    triangleIndices[indexFirstForTri + 1] = indexFirst + 2;
                    triangleIndices[indexFirstForTri + 2] = indexFirst + 1;
                    triangleIndices[indexFirstForTri + 3] = indexFirst + 1;
                    triangleIndices[indexFirstForTri + 4] = indexFirst + 4;
                    triangleIndices[indexFirstForTri + 5] = indexFirst + 3;
                    triangleIndices[indexFirstForTri + 6] = indexFirst + 1;
                    triangleIndices[indexFirstForTri + 7] = indexFirst + 2;
                    triangleIndices[indexFirstForTri + 8] = indexFirst + 4;
                }
            }

            // Generate backside of circle
            offsetAlongEffectZ = offset + distance;
            // innerRadius2 is the second circle's inner border radius and is also reused for the
            // band.
            innerRadius2 = _radius2 - borderThickness;
            for (int i = 0; i < numberSegments; i++)
            {
                // The second arc runs from angle2 on to angle1 plus a full turn, covering the rest
                // of the outline without wrapping below angle2.
                float thisAngle1 = angle2 + (2 * Mathf.PI + angle1 - angle2) / (numberSegments - 0) * i;
                float thisAngle2 = angle2 + (2 * Mathf.PI + angle1 - angle2) / (numberSegments - 0) * (i + 1);

                float outer1X = _radius2 * Mathf.Sin(thisAngle1);
                float outer1Z = offsetAlongEffectZ + _radius2 * Mathf.Cos(thisAngle1);
                float outer2X = _radius2 * Mathf.Sin(thisAngle2);
                float outer2Z = offsetAlongEffectZ + _radius2 * Mathf.Cos(thisAngle2);

                float inner1X = innerRadius2 * Mathf.Sin(thisAngle1);
                float inner1Z = offsetAlongEffectZ + innerRadius2 * Mathf.Cos(thisAngle1);
                float inner2X = innerRadius2 * Mathf.Sin(thisAngle2);
                float inner2Z = offsetAlongEffectZ + innerRadius2 * Mathf.Cos(thisAngle2);

                // Back-arc data starts right after the front arc's block, at 3N or 5N vertices and
                // 3N or 9N indices depending on whether the first end is thin; with 20 segments a
                // bordered front arc puts it at vertex 100 and index 180.
                if (_radius1 <= borderThickness)
                {
                    indexFirst = 3 * numberSegments;
                    indexFirstForTri = 3 * numberSegments;
                }
                else
                {
                    indexFirst = 5 * numberSegments;
                    indexFirstForTri = 9 * numberSegments;
                }

                if (_radius2 <= borderThickness)
                {
                    // Within that block each wedge adds 3 or 5 vertices and 3 or 9 indices,
                    // according to this end's own thickness.
                    indexFirst = indexFirst + 3 * i;
                    indexFirstForTri = indexFirstForTri + 3 * i;

                    vertices[indexFirst] = new Vector3(0.0f, yCoord, offsetAlongEffectZ);
                    vertices[indexFirst + 1] = new Vector3(outer2X, yCoord, outer2Z);
                    vertices[indexFirst + 2] = new Vector3(outer1X, yCoord, outer1Z);

                    uv[indexFirst] = new Vector2(0.5f, 0.5f);
                    uv[indexFirst + 1] = new Vector2(0, 1);
                    uv[indexFirst + 2] = new Vector2(1, 1);

                    triangleIndices[indexFirstForTri] = indexFirst;
                    triangleIndices[indexFirstForTri + 1] = indexFirst + 2;
                    triangleIndices[indexFirstForTri + 2] = indexFirst + 1;
                }
                else
                {
                    indexFirst = indexFirst + 5 * i;
                    indexFirstForTri = indexFirstForTri + 9 * i;

                    vertices[indexFirst] = new Vector3(0.0f, yCoord, offsetAlongEffectZ);
                    vertices[indexFirst + 1] = new Vector3(inner2X, yCoord, inner2Z);
                    vertices[indexFirst + 2] = new Vector3(inner1X, yCoord, inner1Z);
                    vertices[indexFirst + 3] = new Vector3(outer2X, yCoord, outer2Z);
                    vertices[indexFirst + 4] = new Vector3(outer1X, yCoord, outer1Z);

                    uv[indexFirst] = new Vector2(0.5f, 0.0f);
                    uv[indexFirst + 1] = new Vector2(0.0f, 0.5f);
                    uv[indexFirst + 2] = new Vector2(1.0f, 0.5f);
                    uv[indexFirst + 3] = new Vector2(0.0f, 1.0f);
                    uv[indexFirst + 4] = new Vector2(1.0f, 1.0f);

                    triangleIndices[indexFirstForTri] = indexFirst;
                    triangleIndices[indexFirstForTri + 1] = indexFirst + 2;
                    triangleIndices[indexFirstForTri + 2] = indexFirst + 1;
                    triangleIndices[indexFirstForTri + 3] = indexFirst + 1;
                    triangleIndices[indexFirstForTri + 4] = indexFirst + 4;
                    triangleIndices[indexFirstForTri + 5] = indexFirst + 3;
                    triangleIndices[indexFirstForTri + 6] = indexFirst + 1;
                    triangleIndices[indexFirstForTri + 7] = indexFirst + 2;
                    triangleIndices[indexFirstForTri + 8] = indexFirst + 4;
                }
            }


            // Generate connection from side to side
            float pos1OuterX = _radius1 * Mathf.Sin(startAngle);
            // Band points are taken at startAngle on one side and endAngle on the other, in five
            // pairs: outer edge, inner border edge, center line, inner border edge and outer edge.
            // X and Z named Outer are measured from the first center and those named Inner from
            // the second.
            float pos1OuterZ = offset + _radius1 * Mathf.Cos(startAngle);
            float pos1InnerX = _radius2 * Mathf.Sin(startAngle);
            float pos1InnerZ = offset + distance + _radius2 * Mathf.Cos(startAngle);

            float pos2OuterX = radiusOfCircle * Mathf.Sin(startAngle);
            float pos2OuterZ = offset + radiusOfCircle * Mathf.Cos(startAngle);
            float pos2InnerX = innerRadius2 * Mathf.Sin(startAngle);
            float pos2InnerZ = offset + distance + innerRadius2 * Mathf.Cos(startAngle);

            // Pair 3 is the two centers themselves, so the middle of the band runs along the Z
            // axis.
            float pos3OuterX = 0.0f;
            float pos3OuterZ = offset;
            float pos3InnerX = 0.0f;
            float pos3InnerZ = offset + distance;

            float pos4OuterX = radiusOfCircle * Mathf.Sin(endAngle);
            float pos4OuterZ = offset + radiusOfCircle * Mathf.Cos(endAngle);
            float pos4InnerX = innerRadius2 * Mathf.Sin(endAngle);
            float pos4InnerZ = offset + distance + innerRadius2 * Mathf.Cos(endAngle);

            float pos5OuterX = _radius1 * Mathf.Sin(endAngle);
            float pos5OuterZ = offset + _radius1 * Mathf.Cos(endAngle);
            float pos5InnerX = _radius2 * Mathf.Sin(endAngle);
            float pos5InnerZ = offset + distance + _radius2 * Mathf.Cos(endAngle);

            // Both ends are thin, so there are no inner edges: the band uses pairs 1, 3 and 5
            // only, as two quads starting after the two 3N-vertex fans.
            if (_radius1 <= borderThickness && _radius2 <= borderThickness)
            {
                indexFirst = 3 * (2 * numberSegments);
                indexFirstForTri = 3 * (2 * numberSegments);

                vertices[indexFirst] = new Vector3(pos1OuterX, yCoord, pos1OuterZ);
                vertices[indexFirst + 1] = new Vector3(pos1InnerX, yCoord, pos1InnerZ);
                vertices[indexFirst + 2] = new Vector3(pos3OuterX, yCoord, pos3OuterZ);
                vertices[indexFirst + 3] = new Vector3(pos3InnerX, yCoord, pos3InnerZ);
                vertices[indexFirst + 4] = new Vector3(pos5OuterX, yCoord, pos5OuterZ);
                vertices[indexFirst + 5] = new Vector3(pos5InnerX, yCoord, pos5InnerZ);

                uv[indexFirst] = new Vector2(0, 1);
                uv[indexFirst + 1] = new Vector2(1, 1);
                uv[indexFirst + 2] = new Vector2(0, 0.5f);
                uv[indexFirst + 3] = new Vector2(1, 0.5f);
                uv[indexFirst + 4] = new Vector2(0, 1);
                uv[indexFirst + 5] = new Vector2(1, 1);

                // Each two neighbouring pairs form a quad of two triangles, wound like the arcs so
                // they face up.
                triangleIndices[indexFirstForTri] = indexFirst;
                triangleIndices[indexFirstForTri + 1] = indexFirst + 2;
                triangleIndices[indexFirstForTri + 2] = indexFirst + 1;
                triangleIndices[indexFirstForTri + 3] = indexFirst + 2;
                triangleIndices[indexFirstForTri + 4] = indexFirst + 3;
                triangleIndices[indexFirstForTri + 5] = indexFirst + 1;
                triangleIndices[indexFirstForTri + 6] = indexFirst + 2;
                triangleIndices[indexFirstForTri + 7] = indexFirst + 4;
                triangleIndices[indexFirstForTri + 8] = indexFirst + 3;
                triangleIndices[indexFirstForTri + 9] = indexFirst + 4;
                triangleIndices[indexFirstForTri + 10] = indexFirst + 5;
                triangleIndices[indexFirstForTri + 11] = indexFirst + 3;
            }
            else if (_radius1 <= borderThickness)
            {
                // First end thin: its side has no inner edge, so the band uses 8 vertices, with
                // the first center standing where the first circle's inner edge points would be.
                // Data starts after 3N fan vertices and 5N bordered ones, at 8N vertices and 12N
                // indices.
                indexFirst = 8 * numberSegments;
                indexFirstForTri = 12 * numberSegments;

                vertices[indexFirst] = new Vector3(pos1OuterX, yCoord, pos1OuterZ);
                vertices[indexFirst + 1] = new Vector3(pos1InnerX, yCoord, pos1InnerZ);
                vertices[indexFirst + 2] = new Vector3(pos2InnerX, yCoord, pos2InnerZ);
                vertices[indexFirst + 3] = new Vector3(pos3OuterX, yCoord, pos3OuterZ);
                vertices[indexFirst + 4] = new Vector3(pos3InnerX, yCoord, pos3InnerZ);
                vertices[indexFirst + 5] = new Vector3(pos4InnerX, yCoord, pos4InnerZ);
                vertices[indexFirst + 6] = new Vector3(pos5OuterX, yCoord, pos5OuterZ);
                vertices[indexFirst + 7] = new Vector3(pos5InnerX, yCoord, pos5InnerZ);

                uv[indexFirst] = new Vector2(0, 1);
                uv[indexFirst + 1] = new Vector2(1, 1);
                uv[indexFirst + 2] = new Vector2(1, 0.5f);
                uv[indexFirst + 3] = new Vector2(0, 0.5f);
                uv[indexFirst + 4] = new Vector2(1, 0);
                uv[indexFirst + 5] = new Vector2(1, 0.5f);
                uv[indexFirst + 6] = new Vector2(0, 1);
                uv[indexFirst + 7] = new Vector2(1, 1);

                triangleIndices[indexFirstForTri] = indexFirst;
                triangleIndices[indexFirstForTri + 1] = indexFirst + 3;
                triangleIndices[indexFirstForTri + 2] = indexFirst + 1;
                triangleIndices[indexFirstForTri + 3] = indexFirst + 3;
                triangleIndices[indexFirstForTri + 4] = indexFirst + 2;
                triangleIndices[indexFirstForTri + 5] = indexFirst + 1;
                triangleIndices[indexFirstForTri + 6] = indexFirst + 3;
                triangleIndices[indexFirstForTri + 7] = indexFirst + 4;
                triangleIndices[indexFirstForTri + 8] = indexFirst + 2;
                triangleIndices[indexFirstForTri + 9] = indexFirst + 3;
                triangleIndices[indexFirstForTri + 10] = indexFirst + 5;
                triangleIndices[indexFirstForTri + 11] = indexFirst + 4;
                triangleIndices[indexFirstForTri + 12] = indexFirst + 3;
                triangleIndices[indexFirstForTri + 13] = indexFirst + 6;
                triangleIndices[indexFirstForTri + 14] = indexFirst + 5;
                triangleIndices[indexFirstForTri + 15] = indexFirst + 6;
                triangleIndices[indexFirstForTri + 16] = indexFirst + 7;
                triangleIndices[indexFirstForTri + 17] = indexFirst + 5;
            }
            else if (_radius2 <= borderThickness)
            {
                // Second end thin: this is the mirror layout, with the second center replacing the
                // second circle's inner edge points; offsets are again 8N and 12N, from 5N + 3N
                // and 9N + 3N.
                indexFirst = 8 * numberSegments;
                indexFirstForTri = 12 * numberSegments;

                vertices[indexFirst] = new Vector3(pos1OuterX, yCoord, pos1OuterZ);
                vertices[indexFirst + 1] = new Vector3(pos1InnerX, yCoord, pos1InnerZ);
                vertices[indexFirst + 2] = new Vector3(pos2OuterX, yCoord, pos2OuterZ);
                vertices[indexFirst + 3] = new Vector3(pos3OuterX, yCoord, pos3OuterZ);
                vertices[indexFirst + 4] = new Vector3(pos3InnerX, yCoord, pos3InnerZ);
                vertices[indexFirst + 5] = new Vector3(pos4OuterX, yCoord, pos4OuterZ);
                vertices[indexFirst + 6] = new Vector3(pos5OuterX, yCoord, pos5OuterZ);
                vertices[indexFirst + 7] = new Vector3(pos5InnerX, yCoord, pos5InnerZ);

                uv[indexFirst] = new Vector2(0, 1);
                uv[indexFirst + 1] = new Vector2(1, 1);
                uv[indexFirst + 2] = new Vector2(0, 0.5f);
                uv[indexFirst + 3] = new Vector2(0, 0);
                uv[indexFirst + 4] = new Vector2(1, 0.5f);
                uv[indexFirst + 5] = new Vector2(0, 0.5f);
                uv[indexFirst + 6] = new Vector2(0, 1);
                uv[indexFirst + 7] = new Vector2(1, 1);

                triangleIndices[indexFirstForTri] = indexFirst;
                triangleIndices[indexFirstForTri + 1] = indexFirst + 2;
                triangleIndices[indexFirstForTri + 2] = indexFirst + 1;
                triangleIndices[indexFirstForTri + 3] = indexFirst + 2;
                triangleIndices[indexFirstForTri + 4] = indexFirst + 4;
                triangleIndices[indexFirstForTri + 5] = indexFirst + 1;
                triangleIndices[indexFirstForTri + 6] = indexFirst + 2;
                triangleIndices[indexFirstForTri + 7] = indexFirst + 3;
                triangleIndices[indexFirstForTri + 8] = indexFirst + 4;
                triangleIndices[indexFirstForTri + 9] = indexFirst + 3;
                triangleIndices[indexFirstForTri + 10] = indexFirst + 5;
                triangleIndices[indexFirstForTri + 11] = indexFirst + 4;
                triangleIndices[indexFirstForTri + 12] = indexFirst + 5;
                triangleIndices[indexFirstForTri + 13] = indexFirst + 6;
                triangleIndices[indexFirstForTri + 14] = indexFirst + 4;
                triangleIndices[indexFirstForTri + 15] = indexFirst + 6;
                triangleIndices[indexFirstForTri + 16] = indexFirst + 7;
                triangleIndices[indexFirstForTri + 17] = indexFirst + 4;
            }
            else
            {
                // Both ends bordered: all ten band points form four quads, starting after both
                // 5N-vertex arcs at 10N vertices and 18N indices, which fills the arrays exactly
                // to 10N + 10 and 18N + 24.
                indexFirst = 5 * (2 * numberSegments);
                indexFirstForTri = 9 * (2 * numberSegments);

                vertices[indexFirst] = new Vector3(pos1OuterX, yCoord, pos1OuterZ);
                vertices[indexFirst + 1] = new Vector3(pos1InnerX, yCoord, pos1InnerZ);
                vertices[indexFirst + 2] = new Vector3(pos2OuterX, yCoord, pos2OuterZ);
                vertices[indexFirst + 3] = new Vector3(pos2InnerX, yCoord, pos2InnerZ);
                vertices[indexFirst + 4] = new Vector3(pos3OuterX, yCoord, pos3OuterZ);
                vertices[indexFirst + 5] = new Vector3(pos3InnerX, yCoord, pos3InnerZ);
                vertices[indexFirst + 6] = new Vector3(pos4OuterX, yCoord, pos4OuterZ);
                vertices[indexFirst + 7] = new Vector3(pos4InnerX, yCoord, pos4InnerZ);
                vertices[indexFirst + 8] = new Vector3(pos5OuterX, yCoord, pos5OuterZ);
                vertices[indexFirst + 9] = new Vector3(pos5InnerX, yCoord, pos5InnerZ);

                // v follows the arcs: 1 on the outer edges, 0.5 on the inner border edges and 0 on
                // the center line, so the band's shading matches the arcs it joins.
                uv[indexFirst] = new Vector2(0, 1);
                uv[indexFirst + 1] = new Vector2(1, 1);
                uv[indexFirst + 2] = new Vector2(0, 0.5f);
                uv[indexFirst + 3] = new Vector2(1, 0.5f);
                uv[indexFirst + 4] = new Vector2(0, 0);
                uv[indexFirst + 5] = new Vector2(1, 0);
                uv[indexFirst + 6] = new Vector2(0, 0.5f);
                uv[indexFirst + 7] = new Vector2(1, 0.5f);
                uv[indexFirst + 8] = new Vector2(0, 1);
                uv[indexFirst + 9] = new Vector2(1, 1);

                triangleIndices[indexFirstForTri] = indexFirst;
                triangleIndices[indexFirstForTri + 1] = indexFirst + 2;
                triangleIndices[indexFirstForTri + 2] = indexFirst + 1;
                triangleIndices[indexFirstForTri + 3] = indexFirst + 2;
                triangleIndices[indexFirstForTri + 4] = indexFirst + 3;
                triangleIndices[indexFirstForTri + 5] = indexFirst + 1;
                triangleIndices[indexFirstForTri + 6] = indexFirst + 2;
                triangleIndices[indexFirstForTri + 7] = indexFirst + 4;
                triangleIndices[indexFirstForTri + 8] = indexFirst + 3;
                triangleIndices[indexFirstForTri + 9] = indexFirst + 4;
                triangleIndices[indexFirstForTri + 10] = indexFirst + 5;
                triangleIndices[indexFirstForTri + 11] = indexFirst + 3;
                triangleIndices[indexFirstForTri + 12] = indexFirst + 4;
                triangleIndices[indexFirstForTri + 13] = indexFirst + 6;
                triangleIndices[indexFirstForTri + 14] = indexFirst + 5;
                triangleIndices[indexFirstForTri + 15] = indexFirst + 6;
                triangleIndices[indexFirstForTri + 16] = indexFirst + 7;
                triangleIndices[indexFirstForTri + 17] = indexFirst + 5;
                triangleIndices[indexFirstForTri + 18] = indexFirst + 6;
                triangleIndices[indexFirstForTri + 19] = indexFirst + 8;
                triangleIndices[indexFirstForTri + 20] = indexFirst + 7;
                triangleIndices[indexFirstForTri + 21] = indexFirst + 8;
                triangleIndices[indexFirstForTri + 22] = indexFirst + 9;
                triangleIndices[indexFirstForTri + 23] = indexFirst + 7;
            }
        }

        // Vertices are assigned before triangles because Unity rejects triangle indices that point
        // past the current vertex array.
        result.vertices = vertices;
        result.triangles = triangleIndices;
        result.uv = uv;
        result.normals = normals;

        // Bounds are rebuilt from the final vertices so culling covers the whole shape.
        result.RecalculateBounds();

        return result;
    }
}
