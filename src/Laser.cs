/*
 * Line-shaped skill. Casting locks the caster's movement. The effect damages each Enemy hit along
 * a segment of length twice Radius, centred on this object and along its right axis, and then
 * unlocks movement.
 */
using UnityEngine;

internal class Laser : SkillBase
{
    public float Radius;
    public IntRange Damage;
    AttributeController attributes;
    protected override void Awake()
    {
        base.Awake();
        attributes = gameObject.GetComponentPlugged<AttributeController>();
    }
    public override void ApplyEffectInternal()
    {
        Vector3 startPosition = transform.position - transform.right * Radius;
        Vector3 endPosition = transform.position + transform.right * Radius;
        // LinecastAll returns every collider on the segment, so each hit collider that carries an
        // Enemy gets its own independent damage roll.
        var hitList = Physics2D.LinecastAll(startPosition, endPosition);
        foreach (var hit in hitList)
        {
            if(hit.collider.TryGetComponent<Enemy>(out var enemy)) 
            {
                enemy.GetComponent<Health>().TakeDamage(attributes.GetIntValue(AttributeType.Damage, Damage.Random));
            }
        }
        Source.GetComponent<MovementController>().UnlockMovement();
    }

    protected override void CastInternal()
    {
        Source.GetComponent<MovementController>().LockMovement();
    }
}
