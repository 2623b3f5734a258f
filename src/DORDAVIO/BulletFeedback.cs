/*
 * Plays the Hit feedback player each time the linked bullet raises its Hit event, and does nothing
 * if no player is assigned.
 */
using MoreMountains.Feedbacks;
using UnityEngine;

namespace DORDAVIO
{
    internal class BulletFeedback : MonoBehaviour
    {
        public MMF_Player Hit;
        public Bullet Bullet;

        private void Start()
        {
            Bullet.Hit += () => { Hit?.PlayFeedbacks(); };
        }
    }
}
