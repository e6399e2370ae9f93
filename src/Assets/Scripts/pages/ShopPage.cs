/*
 * Lists the items of the chosen category from the state shop or the HiTech shop, each with a buy
 * button. Buy charges the item's price in the matching currency and adds the item to the backpack.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class ShopPage : IPage
{
    /// <summary>
    /// Maps the grid's index to the category id passed to Items.CheckItem: index 14, «Медикаменты»,
    /// is id 17, and ids 14 to 16 are not offered. Both arrays must stay the same length, 15.
    /// </summary>
    private static readonly int[] Categories = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 17 };
    private static readonly string[] CategoryNames =
    {
        "Пистолеты", "Автоматы", "Снайперские винтовки", "Пистолеты-пулемёты", "Пулемёты", "Дробовики", "Гранатомёты",
        "Гранаты", "Прочее", "Бронежилеты", "Шлемы", "Защита ног", "Маскировка", "Очки", "Медикаменты"
    };

    private bool _hiTech;
    private int _category;

    public void Draw()
    {
        var user = Controller.User;
        GUILayout.Label(Str.Get("Магазин"), Game.LabelCaptionStyle);
        GUILayout.BeginHorizontal();
        if (GUILayout.Toggle(!_hiTech, Str.Get("Госмагазин"))) _hiTech = false;
        if (GUILayout.Toggle(_hiTech, Str.Get("HiTech"))) _hiTech = true;
        GUILayout.EndHorizontal();
        GUILayout.Label(Str.Get(Str.Bold("Деньги: ") + "$" + user.MoneyGb + ", " + user.MoneyEun + " EUN"));
        // Five names per row puts the fifteen categories in three rows.
        _category = GUILayout.SelectionGrid(_category, CategoryNames, 5);

        List<int> list = _hiTech ? Items.HiTech : Items.Gos;
        foreach (var id in list)
        {
            if (!Items.CheckItem(Items.Lib[id], Categories[_category])) continue;
            GUILayout.Label(Items.GetDescription(false, id));
            if (GUILayout.Button("Купить", LayoutOptions.Width100))
            {
                Buy(id);
            }
        }
    }

    private static void Buy(int id)
    {
        var user = Controller.User;
        var item = Items.Lib[id];
        // The currency follows the item's HighTech flag, not which shop is open.
        var money = item.HighTech ? user.MoneyEun : user.MoneyGb;
        // Only a smaller sum is refused, so a $100 item bought with exactly $100 leaves 0.
        if (money < item.Price)
        {
            Message.Show("Магазин", "Недостаточно денег для покупки «" + item.Name + "».");
            return;
        }
        // The slot is checked before any money is taken, so a full backpack costs nothing.
        if (user.GetFreeSlot() < 0)
        {
            Message.Show("Магазин", "Рюкзак полон.");
            return;
        }
        if (item.HighTech) user.MoneyEun -= item.Price;
        else user.MoneyGb -= item.Price;
        user.AddItem(id);
    }
}
