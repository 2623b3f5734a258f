/*
 * Serializable inclusive integer range whose bounds may be given in either order.
 */
using System;

[Serializable]
public class IntRange
{
    public int Start;
    public int End;

    public IntRange(){}

    public IntRange(int start, int end) 
    {
        Start = start;
        End = end;
    }

    public bool Contains(int value)
    {
        return value >= Minimum && value <= Maximum;
    }

    public int Maximum => Math.Max(Start, End);
    public int Minimum => Math.Min(Start, End);
    /// <summary>
    /// Adds one because the int overload of Random.Range excludes its maximum, so 8..12 yields 8
    /// through 12.
    /// </summary>
    public int Random => UnityEngine.Random.Range(Minimum, Maximum + 1);
}
