/*
 * Summon skill. When its effect fires, it spawns a ring of treants around the mouse position. Each
 * treant is on the caster's team, gets health and damage bonuses from the caster's treant
 * attributes, and is scheduled to die after a duration. On Awake the skill registers itself and
 * enables its cooldown widget on the Player, and it undoes both on destroy.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class SummonTreants : SkillBase
{
    [SerializeField] Health treantPrefab;
    public float TreantDuration = 10;
    public float SummonAmmount = 3;
    UISkillCooldown cooldownUI;
    Player player;
    Health health;

    protected override void Awake() {
        base.Awake();
        player = gameObject.GetComponentPlugged<Player>();
        health = gameObject.GetComponentPlugged<Health>();
        player.SummonTreantsSkill = this;
        cooldownUI = player.SummonTreantCD;
        cooldownUI?.gameObject.SetActive(true);
    }

    protected override void OnDestroy() {
        player.SummonTreantsSkill = null;
        cooldownUI?.gameObject.SetActive(false);
        base.OnDestroy();
    }

    public override void ApplyEffectInternal()
    {
        AttributeController attributes = Source.GetComponent<AttributeController>();

        // Count and lifetime are looked up on the source's attribute controller, with the
        // serialized fields as their base values.
        float summonAmmount = attributes.GetValue(AttributeType.Treant_Ammount, SummonAmmount);
        float treantDuration = attributes.GetValue(AttributeType.Duration, TreantDuration);

        // The angle step is 360 divided by the count; for example, 3 treants sit 120 degrees
        // apart, starting straight up and 1 unit from the centre. Because the count is a float,
        // the loop runs for every integer below it, so 2.5 gives 3 treants at 144-degree steps.
        Quaternion targetRotation = Quaternion.AngleAxis(360 / summonAmmount, Vector3.forward);
        Vector3 ringCenter = player.GetMousePosition();
        Vector3 direction = Vector3.up;
        // The widget starts here because the cooldown also begins when the effect fires.
        cooldownUI?.CooldownAnimation(Cooldown);
        
        for (int i = 0; i < summonAmmount; i++)
        {
            Ray2D ray = new Ray2D(ringCenter, direction);
            Vector3 treantPosition = ray.GetPoint(1);
            direction = targetRotation * direction;
            var spawned = Instantiate(treantPrefab, treantPosition, Quaternion.identity);
            spawned.team = health.team;
            spawned.Invoke("ForceDeath", treantDuration);

            var treantAttributes = spawned.GetComponent<AttributeController>();
            treantAttributes.AddAttributeValue(AttributeType.Health, attributes.GetAttributeModifiers(AttributeType.TreantHP));
            treantAttributes.AddAttributeValue(AttributeType.Damage, attributes.GetAttributeModifiers(AttributeType.Treant_Damage));
        }
    }

    protected override void CastInternal()
    {
    }
}
