/*
 * Base for timed skills. TryCast runs the cast hook, blocks recasting for CastDuration, raises
 * CastStarted and schedules ApplyEffect. ApplyEffect then starts the Cooldown, runs the subclass
 * effect and raises EffectApplied. On Awake each skill joins the found SkillController's
 * ActiveSkills list, and it leaves that list on destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public abstract class SkillBase : MonoBehaviour
{
    public event System.Action<SkillBase> CastStarted;
    public event System.Action<SkillBase> EffectApplied;
    /// <summary>
    /// This time marks the end of the cast window and later the end of the cooldown. For example, a
    /// cast at time 5 with CastDuration 1 and Cooldown 3 gives 6 after casting and 9 once the
    /// effect fires at 6.
    /// </summary>
    public float NextCastTime {get; protected set;}
    public bool IsAutoCast;
    public float Cooldown;
    public float CastDuration;

    protected SkillController Source;

    public abstract void ApplyEffectInternal();
    protected abstract void CastInternal();

    protected virtual void Awake()
    {
        Source = gameObject.GetComponentPlugged<SkillController>();
        Source?.ActiveSkills.Add(this);
    }

    protected virtual void OnDestroy()
    {
        Source?.ActiveSkills.Remove(this);
    }

    public bool TryCast()
    {        
        if(!HasCastCondition()) return false;
        CastInternal();
        NextCastTime = Time.time + CastDuration;
        CastStarted?.Invoke(this);
        Invoke(nameof(ApplyEffect), CastDuration);
        return true;
    }

    public void ApplyEffect()
    {
        if(!HasEffectCondition()) return;
        NextCastTime = Time.time + Cooldown;
        ApplyEffectInternal();
        EffectApplied?.Invoke(this);
    }

    public bool HasCastCondition()
    {
        return Time.time > NextCastTime;
    }

    public bool HasEffectCondition()
    {
        return true;
    }
}
