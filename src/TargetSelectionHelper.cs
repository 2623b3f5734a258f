/*
 * Finds components of a given type on 2D colliders overlapping a circle, either all of them or the
 * one whose transform is nearest the origin.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TargetSelectionHelper
{
    public static bool TryGetAllInRadius<T>(Vector3 origin, float radius, out List<T> foundTargets) where T : Component
    {
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(origin, radius);
        // Each collider yields the first T on its own object; colliders without one are dropped,
        // and two colliders on one object add that component twice.
        foundTargets = hitColliders
            .Select(hitTarget => hitTarget.GetComponent<T>())
            .Where(value => value != null)
            .ToList();
        return foundTargets.Count > 0;
    }

    public static bool TryGetClosestInRadius<T>(Vector3 origin, float radius, out T foundTarget)
        where T : Component
    {
        foundTarget = null;

        if (!TryGetAllInRadius(origin, radius, out List<T> foundTargets))
        {
            return false;
        }

        float closestDistance = float.MaxValue;

        foreach (T target in foundTargets)
        {
            // Distance runs in 3D from origin to the transform position, not to the collider edge;
            // on a tie the earlier target is kept.
            float distance = Vector3.Distance(origin, target.transform.position);

            if (distance < closestDistance)
            {
                foundTarget = target;
                closestDistance = distance;
            }
        }

        return foundTarget != null;
    }
}
