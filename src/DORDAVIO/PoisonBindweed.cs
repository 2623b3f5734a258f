/*
 * Area skill centred on the caster. Casting enables mouse-following movement, and applying
 * disables it. Applying roots each opposing Health in range for the stun duration, then starts a
 * coroutine. On each 0.1-second tick, the coroutine damages and roots opponents and heals
 * same-team entities inside the same circle. While the skill exists it is the player's AoE root
 * skill and shows that cooldown widget.
 */
using System.Collections;
using UnityEngine;

namespace DORDAVIO
{
    internal class PoisonBindweed : SkillBase
    {
        public int DamageOverTime;
        public float StunDuration = .6f;
        public float DoTDuration = .3f;
        public float Range = 2;
        private UISkillCooldown cooldownUI;
        private Health health;

        protected override void Awake()
        {
            base.Awake();

            health = Source.GetComponent<Health>();

            var player = Source.GetComponent<Player>();

            player.AoERootSkill = this;

            cooldownUI = player.AoERootCD;
            cooldownUI?.gameObject.SetActive(true);
        }

        protected override void OnDestroy()
        {
            Source.GetComponent<Player>().AoERootSkill = null;

            cooldownUI?.gameObject.SetActive(false);

            base.OnDestroy();
        }

        public override void ApplyEffectInternal()
        {
            GetComponent<AA.MoveToMouse>().enabled = false;

            var attributeController = Source.GetComponent<AttributeController>();

            var damage = attributeController.GetIntValue(AttributeType.AoE_Damage, DamageOverTime);

            // Both durations pass through the same Duration attribute, each from its own base, so
            // one upgrade changes the stun and the damage-over-time together.
            var stunDuration = attributeController.GetValue(AttributeType.Duration, StunDuration);
            var dotDuration = attributeController.GetValue(AttributeType.Duration, DoTDuration);

            var range = attributeController.GetValue(AttributeType.Range, Range);

            var entities = Physics2D.OverlapCircleAll(transform.position, range);

            cooldownUI?.CooldownAnimation(Cooldown);

            foreach (var entity in entities)
            {
                if (entity.TryGetComponent<Health>(out var entityHealth) &&
                    entityHealth.team != health.team)
                {
                    // A zero push over the stun duration holds the target in place rather than
                    // moving it.
                    entityHealth.GetComponent<MovementController>().PushOverDuration(Vector3.zero, stunDuration);
                }
            }

            // The position is copied now, so the area stays where the skill landed even if the
            // caster moves while it runs.
            StartCoroutine(OverTimeRoutine(transform.position, range, damage, dotDuration));
        }

        private IEnumerator OverTimeRoutine(Vector2 point, float range, int damage, float duration)
        {
            var tickDuration = .1f;
            // The cast to int truncates, so a duration shorter than one tick gives zero ticks and
            // no damage or healing.
            var ticks = (int)(duration / tickDuration);

            for (int i = 0; i < ticks; i++)
            {
                var entities = Physics2D.OverlapCircleAll(point, range);

                foreach (var entity in entities)
                {
                    if (entity.TryGetComponent<Health>(out var entityHealth))
                    {
                        if (entityHealth.team != health.team)
                        {
                            entityHealth.TakeDamage(damage);

                            // Every tick roots the target again for the full duration, so it stays
                            // held while it remains in the circle.
                            entityHealth.GetComponent<MovementController>().PushOverDuration(Vector3.zero, duration);
                        }
                        else
                        {
                            // Entities on the caster's team inside the circle are healed by the
                            // damage amount on each tick.
                            entityHealth.Heal(damage);
                        }
                    }
                }

                // The wait comes after each tick, so the first tick lands at once.
                yield return new WaitForSeconds(tickDuration);
            }
        }

        protected override void CastInternal()
        {
            GetComponent<AA.MoveToMouse>().enabled = true;
        }
    }
}
