/*
 * Draws what the character wears and then the backpack. Empty entries in either array are skipped.
 * Each worn slot gets a button that frees it. Each backpack item gets an equip button only when
 * its Slots is not null. SlotNames is read by slot position, so it needs a name for every entry of
 * user.Slots.
 */
using UnityEngine;

public sealed class InventoryPage : IPage
{
    private static readonly string[] SlotNames =
    {
        "Голова", "Левая рука", "Правая рука", "Корпус", "Спина", "Пояс", "Ноги", "Транспорт",
        "Правый карман", "Левый карман", "Глаза", "Чипсет"
    };

    public void Draw()
    {
        var user = Controller.User;
        GUILayout.Label(Str.Get("Надето"), Game.LabelCaptionStyle);
        for (int i = 0; i < user.Slots.Length; i++)
        {
            if (user.Slots[i] == null) continue;
            GUILayout.BeginHorizontal();
            GUILayout.Label(Str.Get(Str.Bold(SlotNames[i] + ": ") + user.Slots[i].Get().Name), LayoutOptions.Width300);
            if (GUILayout.Button("Снять", LayoutOptions.Width100))
            {
                user.ItemFree(i);
            }
            GUILayout.EndHorizontal();
        }

        GUILayout.Label(Str.Get("Рюкзак"), Game.LabelCaptionStyle);
        for (int i = 0; i < user.Inventory.Length; i++)
        {
            if (user.Inventory[i] == null) continue;
            var item = user.Inventory[i].Get();
            GUILayout.Label(Items.GetDescription(true, item.Id));
            if (item.Slots != null && GUILayout.Button("Надеть", LayoutOptions.Width100))
            {
                user.ItemEquip(i);
            }
        }
    }
}
