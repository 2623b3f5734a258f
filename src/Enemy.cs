using System.Linq;
using UnityEngine;

/// <summary>
/// The fighting mind of enemies and of summoned treants: walks toward its target and faces it, while
/// its autocast BasicAttack does the hitting. It is removed when it dies.
/// </summary>
public class Enemy : MonoBehaviour
{
    private Health health;
    private MovementController movementController;
    private DirectionController directionController;

    private void Awake()
    {
        health = GetComponent<Health>();
        movementController = GetComponent<MovementController>();
        directionController = GetComponent<DirectionController>();
        health.Died += _ => Destroy(gameObject);
    }

    private void Update()
    {
        var target = GetCurrentTarget();
        Vector2 direction = target ? target.transform.position - transform.position : Vector3.zero;
        movementController.Move(direction);
        directionController.LookAtDirection(direction);
    }

    /// <summary>
    /// The living Health of another team with the highest priority, the nearest of those.
    /// </summary>
    public Health GetCurrentTarget()
    {
        return FindObjectsOfType<Health>()
            .Where(target => target.Current > 0 && target.team != health.team)
            .OrderByDescending(target => target.priority)
            .ThenBy(target => Vector3.Distance(target.transform.position, transform.position))
            .FirstOrDefault();
    }
}
