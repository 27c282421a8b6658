using UnityEngine;

/// <summary>
/// Comparisons with a tolerance, for positions that come out of float arithmetic.
/// </summary>
public static class FloatUtil
{
    public static bool NearlyEqual(float a, float b, float epsilon)
    {
        return Mathf.Abs(a - b) <= epsilon;
    }

    /// <summary>
    /// Both axes within epsilon.
    /// </summary>
    public static bool NearlyEqual(Vector2 a, Vector2 b, float epsilon = 0.01f)
    {
        return NearlyEqual(a.x, b.x, epsilon) && NearlyEqual(a.y, b.y, epsilon);
    }
}
