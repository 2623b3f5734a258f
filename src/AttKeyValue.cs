using System;

/// <summary>
/// One status of a skill tree node.
/// </summary>
[Serializable]
public class AttKeyValue
{
    public AttributeType Key;
    public AttributeModifiers Value;
}
