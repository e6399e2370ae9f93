/*
 * Starts the game in one of two ways, and both switch the page to Main. When PlayerPrefs already
 * holds a Name, the page shows only a button that loads that character. Otherwise it collects a
 * name of up to 20 characters, a death message of up to 60 and a sex, and creates the character.
 * The two toggles work as a pair: clicking the unchecked one moves _male, and clicking the checked
 * one leaves it as it is.
 */
using UnityEngine;

public sealed class LoginPage : IPage
{
    private string _name = string.Empty;
    private string _dieMessage = string.Empty;
    private bool _male = true;

    public void Draw()
    {
        GUILayout.Label(Str.Get("AntiGW Reborn"), Game.LabelCaptionStyle);
        if (PlayerPrefs.HasKey("Name"))
        {
            if (GUILayout.Button("Продолжить: " + PlayerPrefs.GetString("Name")))
            {
                Controller.Load();
                Game.CurrentPage = Page.Main;
            }
            return;
        }

        GUILayout.Label(Str.Get("Имя персонажа:"));
        _name = GUILayout.TextField(_name, 20);
        GUILayout.Label(Str.Get("Сообщение при смерти:"));
        _dieMessage = GUILayout.TextField(_dieMessage, 60);
        GUILayout.BeginHorizontal();
        if (GUILayout.Toggle(_male, Str.Get("Мужчина"))) _male = true;
        if (GUILayout.Toggle(!_male, Str.Get("Женщина"))) _male = false;
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Создать"))
        {
            // A name of only spaces is refused, and the trimmed name is the one passed on.
            if (_name.Trim().Length == 0)
            {
                Message.Show("Новый персонаж", "Введите имя персонажа.");
                return;
            }
            Controller.Load(_name.Trim(), _male, _dieMessage);
            Game.CurrentPage = Page.Main;
        }
    }
}
