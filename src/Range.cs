/*
 * Serializable pair of float bounds, kept exactly as given.
 */
using System;

[Serializable]
public class Range
{
    public float min;
    public float max;

    public Range(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}
