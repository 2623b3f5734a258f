/*
 * Turns on an assigned sprite renderer once at start, doing nothing when none is set.
 */
using UnityEngine;

public class ActivateSpriteAtStart : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer icon = null;

    private void Start()
    {
        if (icon)
        {
            icon.enabled = true;
        }
    }
}
