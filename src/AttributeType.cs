/// <summary>
/// Keys for AttributeController's sums and for skill tree node statuses.
/// </summary>
public enum AttributeType
{
    Damage,
    Shoot_Damage,
    AoE_Damage,
    Meleee_Damage,
    Range,
    PushForce,
    Duration,
    Health,
    TreantHP,
    Treant_Ammount,
    Treant_Damage
}
