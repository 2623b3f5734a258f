/*
 * Plays the cast feedback on CastStarted, then stops it and plays the effect feedback on
 * EffectApplied.
 */
using UnityEngine;
using MoreMountains.Feedbacks;

public class SkillFeedback : MonoBehaviour
{
    public SkillBase Skill;
    public MMF_Player CastStarted;
    public MMF_Player EffectApplied;

    void Start()
    {
        Skill.CastStarted += _ => CastStarted?.PlayFeedbacks();
        Skill.EffectApplied += _ => 
        {
            CastStarted?.StopFeedbacks();
            EffectApplied?.PlayFeedbacks();
        };
    }
}
