/*
 * Draws one row of six buttons in the TopMenu style. A click sets Game.CurrentPage to that
 * button's page, and «Бой» opens NewBattle.
 */
using UnityEngine;

public sealed class TopMenu
{
    public void Draw()
    {
        GUILayout.BeginHorizontal();
        DrawButton("Персонаж", Page.Main);
        DrawButton("Инвентарь", Page.Inventory);
        DrawButton("Магазин", Page.Shop);
        DrawButton("Бой", Page.NewBattle);
        DrawButton("Карта", Page.Map);
        DrawButton("Помощь", Page.Help);
        GUILayout.EndHorizontal();
    }

    private static void DrawButton(string text, Page page)
    {
        if (GUILayout.Button(text, Game.TopMenuStyle))
        {
            Game.CurrentPage = page;
        }
    }
}
