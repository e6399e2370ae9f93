/*
 * Offers one button that loads the Map scene through Application.LoadLevel.
 */
using UnityEngine;

public sealed class MapPage : IPage
{
    public void Draw()
    {
        GUILayout.Label(Str.Get("Карта"), Game.LabelCaptionStyle);
        if (GUILayout.Button("Открыть карту", LayoutOptions.Width200))
        {
            Application.LoadLevel("Map");
        }
    }
}
