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
    /// The template and clones of it under its parent, count in all, all active. Clones made by an
    /// earlier call are used again; those past count are hidden (the template too when count is 0).
    /// </summary>
    public static List<GameObject> CreateOrInstantiateAsTemplate(this GameObject template, int count)
    {
        List<GameObject> items = new List<GameObject> { template };
        Transform parent = template.transform.parent;
        if (parent != null)
        {
            foreach (Transform child in parent)
            {
                if (child.name == template.name + "(Clone)")
                    items.Add(child.gameObject);
            }
        }
        while (items.Count < count)
        {
            GameObject item = (GameObject)Object.Instantiate(template);
            item.transform.parent = parent;
            items.Add(item);
        }
        for (int i = 0; i < items.Count; i++)
            items[i].SetActive(i < count);
        return items.GetRange(0, count);
    }
}
