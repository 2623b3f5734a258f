/*
 * Ranged skill that fires a bullet prefab from CastOrigin. Casting turns on mouse aiming. Applying
 * the effect turns aiming off, spawns the bullet, launches it along the origin's right axis, and
 * gives it attribute-adjusted damage and the owner's team. While the skill exists it is the
 * player's shoot skill and shows the shoot cooldown widget; destroying it clears the slot and
 * hides the widget.
 */
using UnityEngine;

namespace DORDAVIO
{
    internal class Gun : SkillBase
    {
        public Bullet ProjectilePrefab;
        public float LaunchSpeed;
        public IntRange Damage;
        public Transform CastOrigin;

        private UISkillCooldown cooldownUI;
        private Health health;

        protected override void Awake()
        {
            base.Awake();

            health = gameObject.GetComponentPlugged<Health>();

            var player = Source.GetComponent<Player>();

            player.ShootSkill = this;

            cooldownUI = player.ShootCD;
            cooldownUI?.gameObject.SetActive(true);
        }

        protected override void OnDestroy()
        {
            Source.GetComponent<Player>().ShootSkill = null;

            cooldownUI?.gameObject.SetActive(false);

            base.OnDestroy();
        }

        public override void ApplyEffectInternal()
        {
            // Freezes the aim so the shot leaves in the direction held at the end of the cast.
            GetComponent<RotateToMouse>().enabled = false;

            var attributeController = Source.GetComponent<AttributeController>();

            var projectile = Instantiate(ProjectilePrefab, CastOrigin.position, CastOrigin.rotation);

            // A fresh random roll from Damage is the base value that the Shoot_Damage attribute
            // adjusts, so each shot can deal different damage.
            var damage = attributeController.GetIntValue(AttributeType.Shoot_Damage, Damage.Random);

            projectile.Launch(CastOrigin.right * LaunchSpeed);

            projectile.Damage = damage;
            projectile.Team = health.team;

            cooldownUI?.CooldownAnimation(Cooldown);
        }

        protected override void CastInternal()
        {
            GetComponent<RotateToMouse>().enabled = true;
        }
    }
}
