/*
 * Adds helpers to pick a random element from a sequence, test a list for emptiness and find a
 * component on a game object or, failing that, its parents or children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class WickedExtensions
{
    public static T Random<T>(this IEnumerable<T> enumerable)
    {
        if (enumerable == null)
            throw new ArgumentNullException(nameof(enumerable));

        // A List is used directly; any other sequence is copied first, and an empty one returns
        // default.
        var list = enumerable as List<T> ?? enumerable.ToList();

        if (!list.IsEmpty())
        {
            // The integer Range excludes its upper bound, so with Count 3 the index is 0, 1 or 2.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        return default;
    }

    public static bool IsEmpty<T>(this List<T> list)
    {
        return list.Count == 0;
    }

    public static T GetComponentPlugged<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();

        if (component == null || component.Equals(null))
        {
            // Parents are searched before children, and both searches include the object itself.
            component = gameObject.GetComponentInParent<T>() ?? gameObject.GetComponentInChildren<T>();
        }

        return component;
    }
}
