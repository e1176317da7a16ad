/*
 * Picks random world points on screen and finds UI rectangle centres in world space. The random
 * points are chosen in viewport coordinates, where 0 to 1 spans the main camera's view, and then
 * converted to world space.
 */
using UnityEngine;

public static class ScreenHelper
{
    public static Vector3 RandomPoint()
    {
        var pt = new Vector3(Random.value, Random.value, 0);
        return Camera.main.ViewportToWorldPoint(pt);
    }

    /// <summary>
    /// The x limits are viewport fractions: 0.2 and 0.8 keep the point within the middle 60% of the
    /// width.
    /// </summary>
    public static Vector3 RandomXRangePoint(float xMin, float xMax)
    {
        var pt = new Vector3(Random.Range(xMin, xMax), Random.value, 0);
        return Camera.main.ViewportToWorldPoint(pt);
    }

    public static Vector3 RandomYRangePoint(float yMin, float yMax)
    {
        var pt = new Vector3(Random.value, Random.Range(yMin, yMax), 0);
        return Camera.main.ViewportToWorldPoint(pt);
    }

    public static Vector2 CanvasToWorldPosition(RectTransform rectTransform)
    {
        // The rect's centre is in local coordinates, so it is transformed to world space.
        Vector3 rectCenter = rectTransform.rect.center;
        return rectTransform.TransformPoint(rectCenter);
    }
}
