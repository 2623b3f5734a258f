using System;
using System.Collections.Generic;
using UnityEngine;

public class AttributeController : MonoBehaviour
{
    Dictionary<AttributeType, AttributeModifiers> modifiers = new Dictionary<AttributeType, AttributeModifiers>();
    int? baseMaximumHealth;

    public AttributeModifiers GetAttributeModifiers(AttributeType type)
    {
        return modifiers.TryGetValue(type, out var value) ? value : new AttributeModifiers(0, 0);
    }

    /// <summary>
    /// Adds onto the type's sum. The Health type also sets the maximum of the Health on this object,
    /// from its maximum before any modifier.
    /// </summary>
    public void AddAttributeValue(AttributeType type, AttributeModifiers value)
    {
        modifiers[type] = GetAttributeModifiers(type) + value;
        if (type == AttributeType.Health && TryGetComponent<Health>(out var health))
        {
            baseMaximumHealth ??= health.Range.Maximum;
            health.Range.End = GetIntValue(AttributeType.Health, baseMaximumHealth.Value);
        }
    }

    /// <summary>
    /// (base + Flat) * (1 + Mult / 100).
    /// </summary>
    public float GetValue(AttributeType type, float baseValue)
    {
        var value = GetAttributeModifiers(type);
        return (baseValue + value.Flat) * (1 + value.Mult / 100);
    }

    public int GetIntValue(AttributeType type, int baseValue)
    {
        return (int)Math.Round(GetValue(type, baseValue));
    }
}
