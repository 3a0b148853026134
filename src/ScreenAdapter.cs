using UnityEngine;

/// <summary>
/// Moves a view's edges clear of the banner at the bottom and the notch at the top.
/// </summary>
public static class ScreenAdapter
{
    /// <summary>
    /// Moves the bottom edge down by offset; a negative offset raises it.
    /// </summary>
    public static void BottomAdapter(RectTransform rect, float offset)
    {
        rect.offsetMin = new Vector2(rect.offsetMin.x, rect.offsetMin.y - offset);
    }

    /// <summary>
    /// Moves the top edge up by offset; a negative offset lowers it.
    /// </summary>
    public static void TopAddAdapter(RectTransform rect, float offset)
    {
        rect.offsetMax = new Vector2(rect.offsetMax.x, rect.offsetMax.y + offset);
    }
}
