/*
 * Two depth-first searches over a Transform hierarchy: one collects renderers whose material uses
 * a named shader, the other finds a descendant by name.
 */
using UnityEngine;
using System.Collections.Generic;

public static class EffectUtilities
{
    public static void GetRenderersWithShader(Transform t, List<Renderer> rendererList, string shaderName, bool ignoreSkeleton=false)
    {
        // With ignoreSkeleton set, a Transform named Hip and everything below it are skipped.
        if (ignoreSkeleton && t.name == "Hip")
            return;

        Renderer r = t.GetComponent<Renderer>();

        int numChildren = t.childCount;
        for (int i = 0; i < numChildren; i++)
            GetRenderersWithShader(t.GetChild(i), rendererList, shaderName, ignoreSkeleton);

        // Children are added before their parent.
        if (r && r.material.shader.name == shaderName)
            rendererList.Add(r);
    }

    public static Transform FindChildRecursive(Transform t, string childName)
    {
        Transform child = null;
        // Each direct child is checked, then its subtree is searched before the next sibling; t
        // itself is never matched, and null means no match.
        foreach (Transform tx in t)
        {
            if (tx.name == childName)
                return tx;
            child = FindChildRecursive(tx, childName);
            if (child != null)
                break;
        }
        return child;
    }
}
