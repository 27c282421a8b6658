using UnityEngine;

/// <summary>
/// Size helpers for RectTransform, reading and writing sizeDelta.
/// </summary>
public static class RectTransformExtensions
{
    public static float GetHeight(this RectTransform rt)
    {
        return rt.sizeDelta.y;
    }

    public static void SetHeight(this RectTransform rt, float h)
    {
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, h);
    }

    public static void SetWidth(this RectTransform rt, float w)
    {
        rt.sizeDelta = new Vector2(w, rt.sizeDelta.y);
    }
}
