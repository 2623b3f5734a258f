/*
 * Melee swing that hits Enemy objects inside a forward cone in front of HitOrigin, dealing one
 * damage roll and a short push.
 */
using UnityEngine;

namespace DORDAVIO
{
    internal class Swing : SkillBase
    {
        public Transform HitOrigin;
        public int PushForce = 8;
        public IntRange Damage = new IntRange();
        public float Range = 2;
        public float Arc = 45;

        public override void ApplyEffectInternal()
        {
            // Casting turns aiming off, so the swing keeps the direction it had when cast; aiming
            // resumes only once the effect is applied.
            GetComponent<RotateToMouse>().enabled = true;

            var attributeController = Source.GetComponent<AttributeController>();

            // One roll serves the whole swing, so every target hit takes the same damage.
            var damage = attributeController.GetIntValue(AttributeType.Meleee_Damage, Damage.Random);
            var range = attributeController.GetValue(AttributeType.Range, Range);
            var pushForce = attributeController.GetValue(AttributeType.PushForce, PushForce);

            var entities = Physics2D.OverlapCircleAll(HitOrigin.position, range);

            foreach (var entity in entities)
            {
                var pushDirection = (entity.transform.position - HitOrigin.position).normalized;
                // Keeps targets whose direction lies close to HitOrigin's right axis. With Arc 45
                // the threshold is 1 - 45/360 = 0.875, about 29 degrees to each side. With Arc 360
                // the threshold is 0, so everything in the front half-circle counts.
                if (Vector2.Dot(HitOrigin.right, pushDirection) < 1 - Arc / 360)
                    continue;

                // Targets are chosen by their Enemy component, with no team check.
                if (entity.TryGetComponent<Enemy>(out var enemy))
                {
                    enemy.GetComponent<Health>().TakeDamage(damage);

                    enemy.GetComponent<MovementController>().PushOverDuration(pushDirection * pushForce, .1f);
                }  
            }
        }

        protected override void CastInternal()
        {
            GetComponent<RotateToMouse>().enabled = false;
        }
    }
}
