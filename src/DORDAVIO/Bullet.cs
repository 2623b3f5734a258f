/*
 * A projectile moved by its Rigidbody2D. Each frame it damages the first overlapping Health of
 * another team, raises Hit and destroys itself.
 */
using System;
using UnityEngine;

namespace DORDAVIO
{
    internal class Bullet : MonoBehaviour
    {
        public event Action Hit;

        public int Damage;
        public int Team;
        public float Radius = .2f;
        public float LifeTime = 3;

        public void Launch(Vector2 velocity)
        {
            // Throws unless a Rigidbody2D was added to the bullet's own object.
            GetComponent<Rigidbody2D>().velocity = velocity;

            // A bullet that meets nothing is gone after LifeTime.
            Destroy(gameObject, LifeTime);
        }

        private void Update()
        {
            // Only the first Health of another team is hit.
            foreach (var entity in Physics2D.OverlapCircleAll(transform.position, Radius))
            {
                // Colliders without Health, and those on the bullet's own Team, are passed over.
                // Team is 0 unless the launcher sets it.
                if (entity.TryGetComponent<Health>(out var entityHealth) && entityHealth.team != Team)
                {
                    entityHealth.TakeDamage(Damage);
                    Hit?.Invoke();
                    Destroy(gameObject);
                    return;
                }
            }
        }
    }
}
