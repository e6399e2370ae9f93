/*
 * Base for the page tests. It registers the scenes, starts each test on the login page, and gives
 * helpers that read the text screen and fail with the whole screen text when an expected entry is
 * missing or present.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

// Starts the game as the console does, on a fresh PlayerPrefs file.
public abstract class ScreenTest : GameTest
{
    protected ScreenTest()
    {
        Scenes.Add();
        Game.CurrentPage = Page.Login;
    }

    protected static string Screen { get { return TextScreen.Text; } }

    protected static ScreenEntry Entry(string text)
    {
        // Matches by substring and skips entries without text, so a short fragment such as
        // "(очков: 1)" finds a longer line.
        return TextScreen.Entries.FirstOrDefault(e => e.Text != null && e.Text.Contains(text));
    }

    protected static void Shows(string text)
    {
        Assert.True(Entry(text) != null, text + " is not on the screen:\n" + Screen);
    }

    protected static void Hides(string text)
    {
        Assert.True(Entry(text) == null, text + " is on the screen:\n" + Screen);
    }

    protected static void Create(string name)
    {
        Player.Start("Loader");
        Player.Type(1, name);
        Player.Click("Создать");
        Assert.Empty(Engine.Errors);
    }

    protected static void Click(string text)
    {
        // Checks first, so a missing button fails with the screen text shown.
        Assert.True(TextScreen.Find(text) != null, text + " is not on the screen:\n" + Screen);
        Player.Click(text);
    }
}
