/*
 * Flips a graphic holder to face right or left by the sign of a direction's horizontal part.
 */
using UnityEngine;

public class DirectionController : MonoBehaviour
{
    [SerializeField]
    private Transform graphicHolder = null;

    public void LookAtDirection(Vector2 direction)
    {
        // A zero x changes nothing, so purely vertical input keeps the last facing.
        if (direction.x > 0)
        {
            graphicHolder.localRotation = Quaternion.Euler(0f, 0f, 0f);
        }
        else if (direction.x < 0)
        {
            graphicHolder.localRotation = Quaternion.Euler(0f, 180f, 0f);
        }
    }
}
