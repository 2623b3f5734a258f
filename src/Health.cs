/*
 * Tracks integer health clamped to a range, starting at the range's maximum. It raises events when
 * damage or healing changes it and when it reaches zero.
 */
using System;
using UnityEngine;

public class Health : MonoBehaviour
{
    public IntRange Range;
    public int Current;
    public int team = 2;
    public int priority;

    public event Action<Health, int> DamageTaken;
    public event Action<Health, int> Healed;
    public event Action<Health> Died;

    public float Minimum => Range.Minimum;
    public float Maximum => Range.Maximum;

    private void Start()
    {
        Current = Range.Maximum;
    }

    private void OnMouseDown()
    {
    }

    public void TakeDamage(int amount)
    {
        int newHealth = Current - amount;

        // A zero amount returns without any event; the check runs before clamping, so damage
        // already at the minimum still raises DamageTaken with the requested amount.
        if (newHealth == Current)
        {
            return;
        }

        Current = Math.Clamp(newHealth, Range.Minimum, Range.Maximum);

        DamageTaken?.Invoke(this, amount);

        // Death fires only when the clamped value is exactly zero, not whenever it equals the
        // range minimum.
        if (Current == 0)
        {
            Died?.Invoke(this);
        }
    }

    public void Heal(int amount)
    {
        int newHealth = Current + amount;

        if (newHealth == Current)
        {
            return;
        }

        Current = Math.Clamp(newHealth, Range.Minimum, Range.Maximum);

        Healed?.Invoke(this, amount);
    }

    [ContextMenu("ForceDeath")]
    public void ForceDeath()
    {
        // Skips the range and raises Died even if health was already zero.
        Current = 0;
        Died?.Invoke(this);
    }
}
