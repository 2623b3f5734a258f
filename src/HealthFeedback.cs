/*
 * Plays a feedback player on each damage, heal and death event, passing position and amount for
 * damage and heal.
 */
using MoreMountains.Feedbacks;
using UnityEngine;

public class HealthFeedback : MonoBehaviour
{
    public Health Health;
    public MMF_Player DamageTaken;
    public MMF_Player Healed;
    public MMF_Player Died;

    private void Start()
    {
        // These lambdas are added once in Start and never removed.
        Health.DamageTaken += (_, amount) => DamageTaken?.PlayFeedbacks(transform.position, amount);
        Health.Healed += (_, amount) => Healed?.PlayFeedbacks(transform.position, amount);
        Health.Died += _ => Died?.PlayFeedbacks();
    }
}
