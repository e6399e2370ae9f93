/*
 * Starts a battle and opens the Battle page, but only when Slots[1] or Slots[2] holds something.
 * These are «Левая рука» and «Правая рука» in InventoryPage's slot names. When both are empty, a
 * message is shown instead.
 */
using UnityEngine;

public sealed class NewBattlePage : IPage
{
    public void Draw()
    {
        GUILayout.Label(Str.Get("Бой"), Game.LabelCaptionStyle);
        GUILayout.Label(Str.Get("Две команды по пятнадцать бойцов. Победившая команда получает опыт."));
        if (GUILayout.Button("Начать бой", LayoutOptions.Width200))
        {
            var user = Controller.User;
            if (user.Slots[1] == null && user.Slots[2] == null)
            {
                Message.Show("Бой", "Возьмите оружие в руки: без него в бой не пускают.");
                return;
            }
            Controller.Battle.NewBattle();
            Game.CurrentPage = Page.Battle;
        }
    }
}
