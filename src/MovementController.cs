/*
 * Moves a Rigidbody2D at the constant speed baseSpeed. A lock zeroes velocity and turns Move into
 * a no-op until it is unlocked.
 */
using UnityEngine;

public class MovementController : MonoBehaviour
{
    [SerializeField]
    public float baseSpeed = 2f;
    private Rigidbody2D body;
    private bool isMovementLocked = false;

    void Awake()
    {
        body = GetComponent<Rigidbody2D>();
    }

    public void Move(Vector2 direction) 
    {
        if(isMovementLocked) return;

        body.velocity = direction.normalized * baseSpeed;
    }

    public void LockMovement()
    {
        isMovementLocked = true;
        body.velocity = Vector2.zero;
    }
    
    public void UnlockMovement()
    {
        isMovementLocked = false;
    }

    /// <summary>
    /// Cancels any pending timed unlock, so overlapping pushes end duration after the latest one.
    /// The timer unlocks regardless of who else locked movement.
    /// </summary>
    public void PushOverDuration(Vector3 velocity, float duration = 0.1f)
    {
        CancelInvoke(nameof(UnlockMovement));
        LockMovement();
        body.velocity = velocity;
        Invoke(nameof(UnlockMovement), duration);
    }
}
