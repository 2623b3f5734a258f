/*
 * A flat bonus and a percentage bonus that add and subtract field by field; AttributeController
 * keeps one summed instance per AttributeType.
 */
using System;

[Serializable]
public class AttributeModifiers
{
    public float Flat;
    /// <summary>
    /// A percentage: 50 adds half of the value.
    /// </summary>
    public float Mult;

    public AttributeModifiers(float flat, float mult)
    {
        Flat = flat;
        Mult = mult;
    }

    /// <summary>
    /// Returns a new instance and changes neither operand.
    /// </summary>
    public static AttributeModifiers operator +(AttributeModifiers a, AttributeModifiers b)
    {
        return new AttributeModifiers(a.Flat + b.Flat, a.Mult + b.Mult);
    }

    public static AttributeModifiers operator -(AttributeModifiers a, AttributeModifiers b)
    {
        return new AttributeModifiers(a.Flat - b.Flat, a.Mult - b.Mult);
    }
}
