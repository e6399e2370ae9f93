/*
 * UI tests that drive the game through its text screen. Each class starts on the login page that
 * ScreenTest sets up, clicks buttons or types into numbered fields, and then checks the screen
 * entries together with the state behind them: Controller.User, Game.CurrentPage and PlayerPrefs.
 * Most tests first create a character named "Вася" through the login form, so they begin on the
 * main page with $10000 and an empty backpack.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

public class StartTests : ScreenTest
{
    [Fact]
    public void TheSplashLoadsMain()
    {
        // Only one frame runs here, so the loader scene is still current and its splash texture is
        // on screen; Player.Run then reaches the main scene.
        Engine.Start("Loader");
        Engine.RunFrame();
        Assert.Equal("Loader", Engine.Scene);
        Assert.Contains("texture \"Splash\"", Screen);

        Player.Run();
        Assert.Equal("Main", Engine.Scene);
        Assert.NotNull(TextScreen.Find("Создать"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheSavedCharacterIsContinuedAfterARestart()
    {
        // Create saves the character to PlayerPrefs, so going back to the login page and starting
        // the loader again makes the form offer to continue that saved character.
        Create("Вася");
        Game.CurrentPage = Page.Login;
        Player.Start("Loader");
        Click("Продолжить: Вася");
        Assert.Equal("Вася", Controller.User.Name);
        Shows("Боевой уровень: 0");
        Assert.NotNull(TextScreen.Find("Персонаж"));
    }

    [Fact]
    public void TheFpsLineShowsAfterASecond()
    {
        Player.Start("Loader");
        // The frame-time line is absent right after start and appears after 40 frames, as a
        // millisecond figure followed by an FPS figure.
        Assert.DoesNotContain("guitext", Screen);
        Player.Wait(40);
        Assert.Matches("guitext \"[0-9.]+ms [0-9.]+FPS", Screen);
    }
}

public class LoginTests : ScreenTest
{
    [Fact]
    public void ACharacterIsCreatedFromTheForm()
    {
        Player.Start("Loader");
        // Field 1 takes the name and field 2 the text stored as DieMessage.
        Player.Type(1, "Маша");
        Player.Type(2, "Ещё увидимся");
        Click("Женщина");
        Click("Создать");

        Assert.Equal("Маша", PlayerPrefs.GetString("Name"));
        Assert.Equal(Sex.Female, Controller.User.Sex);
        Assert.Equal("Ещё увидимся", Controller.User.DieMessage);
        Assert.Equal(Page.Main, Game.CurrentPage);
        Shows("Деньги: $10000, 0 EUN");
    }

    [Fact]
    public void AnEmptyNameShowsAMessageAndCreatesNothing()
    {
        Player.Start("Loader");
        // A name of spaces only counts as empty: the form is replaced by a message box, and only
        // after "Ok" does the login form return, with nothing saved.
        Player.Type(1, "   ");
        Click("Создать");
        Shows("Введите имя персонажа.");
        Assert.Null(TextScreen.Find("Создать"));

        Click("Ok");
        Assert.False(PlayerPrefs.HasKey("Name"));
        Assert.Equal(Page.Login, Game.CurrentPage);
        Assert.NotNull(TextScreen.Find("Создать"));
    }
}

public class MainPageTests : ScreenTest
{
    [Fact]
    public void TheCharacterPageShowsLevelsStatsAndSkills()
    {
        Create("Вася");
        Shows("Экономический уровень: 0 (опыт 0 / 1250)");
        Shows("Меткость: 10");
        Shows("Здоровье: 60/60");
        Shows("Владение снайперскими винтовками: 0 (0 / 4)");
        Shows("Победы: 0, поражения: 0");
        Assert.Null(TextScreen.Find("+"));
    }

    [Fact]
    public void ALevelUpPointIsSpentOnAStat()
    {
        Create("Вася");
        // Five experience on track 0 lifts the combat level from 0 to 1, whose next threshold is
        // 15, and grants one stat point; the page then shows a "+" beside each of the four stats.
        Controller.User.AddLevelsExp(0, 5);
        Player.Run();
        Shows("Боевой уровень: 1 (опыт 5 / 15)");
        Shows("(очков: 1)");

        var plus = TextScreen.Entries.Where(e => e.Text == "+").ToList();
        Assert.Equal(4, plus.Count);
        // The second "+" spends the point on stat 1, "Меткость", raising it from 10 to 11; the
        // spent point is kept in UpsLog, read back here through a fresh MainPlayer loaded from
        // PlayerPrefs.
        Player.Click(plus[1].Number);
        Shows("Меткость: 11");
        Assert.Null(TextScreen.Find("+"));
        Assert.Equal(1f, new MainPlayer().UpsLog[1]);
    }

    [Fact]
    public void TheHelpPageTellsTheStory()
    {
        Create("Вася");
        Click("Помощь");
        Shows("Отрывки из дневника:");
    }
}

public class ShopTests : ScreenTest
{
    [Fact]
    public void TheStateShopSellsForDollars()
    {
        Create("Вася");
        Click("Магазин");
        Click("Госмагазин");
        Click("Пистолеты");
        Shows(">> Рогатка");
        // The sling costs $400: 10000 falls to 9600, and the item goes into backpack index 0.
        Click("Купить");

        Assert.Equal(9600, Controller.User.MoneyGb);
        Assert.Equal(0, Controller.User.Inventory[0].Id);
        Shows("Деньги: $9600, 0 EUN");

        // Opening another category replaces the list rather than adding to it.
        Click("Автоматы");
        Shows(">> Картофелемёт #2");
        Hides(">> Рогатка");
    }

    [Fact]
    public void TheHiTechShopSellsForEunAndNotOnCredit()
    {
        Create("Вася");
        Click("Магазин");
        Click("HiTech");
        Click("Автоматы");
        Shows(">> АН-94");
        Shows("Стоимость: 25 EUN");
        // Starting EUN is 0, so the 25 EUN price is refused and nothing enters the backpack; the
        // later purchase leaves the $10000 untouched.
        Click("Купить");
        Shows("Недостаточно денег для покупки");
        Click("Ok");
        Assert.Null(Controller.User.Inventory[0]);

        Controller.User.MoneyEun = 100;
        Click("Купить");
        var item = Items.Lib[Controller.User.Inventory[0].Id];
        Assert.True(item.HighTech);
        Assert.Equal(100 - item.Price, Controller.User.MoneyEun);
        Assert.Equal(10000, Controller.User.MoneyGb);
    }

    [Fact]
    public void AFullBackpackTakesNothing()
    {
        Create("Вася");
        // 32 items fill every backpack place, so the shop's first "Купить" is refused and no money
        // is taken.
        for (int i = 0; i < 32; i++) Controller.User.AddItem(0);
        Click("Магазин");
        Click("Купить");
        Shows("Рюкзак полон.");
        Click("Ok");
        Assert.Equal(10000, Controller.User.MoneyGb);
    }

    [Fact]
    public void ALongListScrollsByDragging()
    {
        Create("Вася");
        Click("Магазин");
        Click("Госмагазин");
        Click("Пистолеты");
        Hides(">> Пистолет ТТ");
        // An upward drag of 400 pixels, followed by 30 frames, leaves the list's vertical offset
        // above zero, bringing a lower item into view and pushing the first one out.
        Player.Drag(400, 500, 400, 100);
        Player.Wait(30);
        Assert.Matches("scroll \"at 0,[1-9][0-9]* of", Screen);
        Shows(">> Пистолет ТТ");
        Hides(">> Рогатка");
    }
}

public class InventoryPageTests : ScreenTest
{
    [Fact]
    public void ItemsArePutOnAndTakenOff()
    {
        Create("Вася");
        Click("Магазин");
        Click("Госмагазин");
        Click("Пистолеты");
        Click("Купить");
        Click("Инвентарь");
        Shows(">> Рогатка");
        // Equipping moves the sling to the right hand and leaves no "Надеть" button on the page;
        // "Снять" empties the slot at index 2 and the button returns.
        Click("Надеть");
        Shows("Правая рука: Рогатка");
        Assert.Null(TextScreen.Find("Надеть"));

        Click("Снять");
        Assert.Null(Controller.User.Slots[2]);
        Hides("Правая рука: Рогатка");
        Assert.NotNull(TextScreen.Find("Надеть"));
    }
}
