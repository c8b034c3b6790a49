using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component and GameObject helpers.
/// </summary>
public static class UnityExtensions
{
    /// <summary>The first T on the object or below it.</summary>
    public static T FindComponent<T>(this Component component) where T : Component
    {
        return component.GetComponentInChildren<T>();
    }

    /// <summary>
    /// The template and clones of it under its parent, count in all, all active.
    /// </summary>
    public static List<GameObject> CreateOrInstantiateAsTemplate(this GameObject template, int count)
    {
        List<GameObject> items = new List<GameObject> { template };
        for (int i = 1; i < count; i++)
        {
            GameObject item = (GameObject)Object.Instantiate(template);
            item.transform.parent = template.transform.parent;
            items.Add(item);
        }
        foreach (GameObject item in items)
            item.SetActive(true);
        return items;
    }
}
