/*
 * Melee skill: when the cast delay ends, it damages the enemy's current target, but only if that
 * target exists and is within AttackRange. The damage is a random roll from Damage, passed as the
 * base to the attribute controller's Damage lookup.
 */
using UnityEngine;

public class BasicAttack : SkillBase
{
    public float AttackRange = 1f;
    public IntRange Damage = new IntRange(8, 12);
    private Health health;
    private Enemy enemy;

    AttributeController attributes;
    protected override void Awake()
    {
        base.Awake();
        health = gameObject.GetComponentPlugged<Health>();
        enemy = gameObject.GetComponentPlugged<Enemy>();
        attributes = gameObject.GetComponentPlugged<AttributeController>();
    }

    public override void ApplyEffectInternal()
    {
        Health target = enemy.GetCurrentTarget();
        if(!target) return;
        // Range is checked when the effect fires, not when the cast starts, so a target that moves
        // away during CastDuration takes no damage.
        if(Vector2.Distance(target.transform.position, transform.position) > AttackRange) return;
        int damageValue = attributes.GetIntValue(AttributeType.Damage, Damage.Random);
        target.TakeDamage(damageValue);
    }

    protected override void CastInternal()
    {
        
    }
}
