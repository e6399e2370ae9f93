/*
 * Scales GUI sizes and rects by one factor, which is 1 until Initialize sets it; the int overload
 * truncates, so 15 at scale 1.5 gives 22.
 */
using UnityEngine;

public static class TempGUIFixer
{
    private static float _scale = 1f;

    public static void Initialize(float scale)
    {
        _scale = scale;
    }

    public static float GetSize(float size)
    {
        return size * _scale;
    }

    public static int GetSize(int size)
    {
        return (int)(size * _scale);
    }

    public static Rect FixRect(float x, float y, float width, float height)
    {
        return new Rect(x * _scale, y * _scale, width * _scale, height * _scale);
    }
}
