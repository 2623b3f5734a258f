/*
 * Melee area skill centred on the caster. Casting locks the caster's movement, and applying
 * unlocks it. Applying then damages each opposing Health in range and pushes it straight away from
 * the centre. While the skill exists it is the player's cleave skill and shows the cleave cooldown
 * widget.
 */
using UnityEngine;

namespace DORDAVIO
{
    internal class Spin : SkillBase
    {
        public int PushForce = 8;
        public IntRange Damage = new IntRange();
        public float Range = 4;

        private UISkillCooldown cooldownUI;
        private Health health;

        protected override void Awake()
        {
            base.Awake();

            health = Source.GetComponent<Health>();

            var player = Source.GetComponent<Player>();

            player.CleaveSkill = this;

            cooldownUI = player.CleaveCD;
            cooldownUI?.gameObject.SetActive(true);
        }

        protected override void OnDestroy()
        {
            Source.GetComponent<Player>().CleaveSkill = null;

            cooldownUI?.gameObject.SetActive(false);

            base.OnDestroy();
        }

        public override void ApplyEffectInternal()
        {
            Source.GetComponent<MovementController>().UnlockMovement();

            var attributeController = Source.GetComponent<AttributeController>();

            var range = attributeController.GetValue(AttributeType.Range, Range);
            var pushForce = attributeController.GetValue(AttributeType.PushForce, PushForce);

            var entities = Physics2D.OverlapCircleAll(transform.position, range);

            cooldownUI?.CooldownAnimation(Cooldown);

            foreach (var entity in entities)
            {
                // A collider exactly at the centre gets a zero direction and so no push.
                var pushDirection = (entity.transform.position - transform.position).normalized;

                if (entity.TryGetComponent<Health>(out var entityHealth) &&
                    entityHealth.team != health.team)
                {
                    // Damage is rolled again for each target, so enemies hit by one spin can take
                    // different amounts.
                    entityHealth.TakeDamage(attributeController.GetIntValue(AttributeType.Meleee_Damage, Damage.Random));

                    // The push lasts 0.1 seconds, so pushForce sets how fast the target is knocked
                    // back during that brief window.
                    entityHealth.GetComponent<MovementController>().PushOverDuration(pushDirection * pushForce, .1f);
                }
            }
        }

        protected override void CastInternal()
        {
            Source.GetComponent<MovementController>().LockMovement();
        }
    }
}
