/*
 * Battle-page tests that drive the game the way a player does: each creates or arms the user,
 * clicks buttons by their text or number on the text screen, and then checks both the screen
 * entries and the game state held in Controller.User and Battle. A button can only be clicked
 * while it is on the last drawn frame, so every check reads the screen as it stood after the
 * previous click. Failing assertions pass Screen as their message, so the whole frame is printed.
 * MessageTests does the same for the message dialog.
 */
using System.Linq;
using UnityEngine.Host;
using Xunit;

public class BattlePageTests : ScreenTest
{
    /// <summary>
    /// First throws if no library item has the name; the null slots in Items.Lib are skipped before
    /// Name is read. After each add, ItemEquip is called with 0.
    /// </summary>
    private static void Arm(string weapon)
    {
        Controller.User.AddItem(Items.Lib.First(i => i != null && i.Name == weapon).Id);
        Controller.User.ItemEquip(0);
    }

    // The target drop-down's button, first in the middle column; its text is the last pick, or "none".
    private static void OpenDropDown()
    {
        // The button is found by position, not by text, because its text changes with the pick:
        // the first button in draw order that starts at x 120 or more and below y 24.
        var button = TextScreen.Entries.FirstOrDefault(e => e.Kind == "button" && e.Rect.Value.x >= 120 && e.Rect.Value.y > 24);
        Assert.True(button != null, Screen);
        // The number is the one TextScreen gave the entry, and only actionable entries get one.
        Player.Click(button.Number);
    }

    [Fact]
    public void EmptyHandsStartNoBattle()
    {
        Create("Вася");
        Click("Бой");
        Click("Начать бой");
        // Without a weapon, the warning is shown; dismissing it leaves the page at NewBattle.
        Shows("Возьмите оружие в руки");
        Click("Ok");
        Assert.Equal(Page.NewBattle, Game.CurrentPage);
    }

    // Both teams and the middle column lie within the screen; the log wraps between them.
    [Fact]
    public void BothTeamsShareTheRow()
    {
        Create("Вася");
        Arm("Пейнтбольный маркер");
        Click("Бой");
        // The layout is checked three times: after the start, and after two turns, since the log
        // grows with every turn.
        for (int step = 0; step < 3; step++)
        {
            Click(step == 0 ? "Начать бой" : "Сделать ход");
            var red = Entry("Красные").Rect.Value;
            var blue = Entry("Синие").Rect.Value;
            // The log is taken as the last label whose left edge lies strictly between the two
            // team columns.
            var log = TextScreen.Entries.Last(e => e.Kind == "label" && e.Rect.Value.x > red.x && e.Rect.Value.x < blue.x).Rect.Value;
            Assert.Equal(0, red.x);
            // Red starts at 0, and the log starts at least 120 to its right and ends before blue
            // starts. Blue plus 120 must fit in 800: blue at 680 passes, and blue at 690 fails.
            Assert.True(log.x >= red.x + 120 && log.xMax <= blue.x && blue.x + 120 <= 800, Screen);
            Assert.Contains(TextScreen.Entries, e => e.Kind == "label" && e.Rect.Value.x == blue.x && e.Text.Contains("HP:"));
        }
    }

    [Fact]
    public void ABattleIsFoughtToItsEnd()
    {
        Create("Вася");
        Arm("Пейнтбольный маркер");
        Click("Бой");
        Click("Начать бой");
        Assert.Equal(Page.Battle, Game.CurrentPage);
        Shows("Начался бой");

        // The drop-down lists the enemies; the one picked becomes the target of both hands.
        OpenDropDown();
        var options = TextScreen.Entries.Where(e => e.Kind == "option").ToList();
        // Fifteen options, one per enemy; the same count as a full team in BattleTests.
        Assert.Equal(15, options.Count);
        // Find by text matches only numbered, enabled entries, so null means the turn button
        // cannot be clicked while the list is open.
        Assert.Null(TextScreen.Find("Сделать ход"));
        // The fourth option is picked, and both Target entries must then hold the fourth entry of
        // UserTargets, so the option order follows UserTargets.
        Player.Click(options[3].Number);
        Assert.Equal(Battle.UserTargets[3].Idx, Controller.User.Target[0]);
        Assert.Equal(Battle.UserTargets[3].Idx, Controller.User.Target[1]);
        Assert.DoesNotContain(TextScreen.Entries, e => e.Kind == "option");

        Click("Стрелять левее");
        Click("Отойти вправо");
        // Here the shot is read from Shoot[1]; the one-revolver test below reads Shoot[0].
        Assert.Equal((int)Move.Left, Controller.User.Shoot[1]);
        Assert.Equal((int)Move.Right, Controller.User.Move);
        // The chosen move shows "[x]" as its state in the screen text.
        Assert.Equal("[x]", Entry("Отойти вправо").State);
        Click("Подойти ближе");
        Assert.True(Controller.User.WannaGo);

        var distance = Controller.User.Distance;
        // Asking to close in makes the first turn change the distance.
        Click("Сделать ход");
        Assert.NotEqual(distance, Controller.User.Distance);
        // The 300-click cap makes a battle that never ends fail the assertions below instead of
        // hanging the test.
        for (int i = 0; i < 300 && !Battle.BattleEnd; i++) Player.Click("Сделать ход");

        Shows("Бой окончен.");
        Shows("Вася за нанесенные повреждения в");
        Assert.Null(TextScreen.Find("Сделать ход"));
        // Exactly one result is counted for the one battle fought.
        Assert.Equal(1, Controller.User.Victory + Controller.User.Defeat);
        Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
    }

    // Two revolvers worn, the right one taken off: the left hand aims, and the dodge is there.
    [Fact]
    public void ALeftHandAloneAimsAndDodges()
    {
        Create("Вася");
        Arm("Ruger BeerCat 22lr");
        Arm("Ruger BeerCat 22lr");
        // Of the two revolvers, the right-hand slot is emptied, leaving only the left-hand one.
        Controller.User.ItemFree((int)Slot.Handright);
        Click("Бой");
        Click("Начать бой");
        Shows("Ruger BeerCat 22lr:");
        Click("Стрелять правее");
        Click("Отойти влево");
        Assert.Equal((int)Move.Right, Controller.User.Shoot[0]);
        Assert.Equal((int)Move.Left, Controller.User.Move);
    }

    // The last enemy picked, then one falls: the list is shorter, and the drop-down closes on a click beside it.
    [Fact]
    public void TheDropDownClosesOverAShorterList()
    {
        Create("Вася");
        Arm("Пейнтбольный маркер");
        var shorter = false;
        // Up to five battles are fought. Each picks the last enemy, then takes turns until the
        // target list drops below 15 while the user is alive and the battle still runs, which is
        // the only case where the drop-down is still there to reopen.
        for (int battle = 0; battle < 5 && !shorter; battle++)
        {
            Click("Бой");
            Click("Начать бой");
            OpenDropDown();
            Player.Click(TextScreen.Entries.Last(e => e.Kind == "option").Number);
            for (int i = 0; i < 300 && !shorter && !Controller.User.IsDead && !Battle.BattleEnd; i++)
            {
                Player.Click("Сделать ход");
                shorter = Battle.UserTargets.Count < 15 && !Controller.User.IsDead && !Battle.BattleEnd;
            }
        }
        Assert.True(shorter, Screen);
        OpenDropDown();
        Assert.Contains(TextScreen.Entries, e => e.Kind == "option");
        // A tap at 790,590, away from the open list, must close it.
        Player.Tap(790, 590);
        Assert.DoesNotContain(TextScreen.Entries, e => e.Kind == "option");
        Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
    }
}

public class MessageTests : ScreenTest
{
    /// <summary>
    /// Message.Show takes the callback first, then the title, the text, a null and the button
    /// labels; "Нет" is the second label, so the answer carries index 1. Player.Run draws the
    /// dialog before it is read.
    /// </summary>
    [Fact]
    public void NamedButtonsAnswerWithTheirIndex()
    {
        Create("Вася");
        MessageResult? answer = null;
        Message.Show(r => answer = r, "Вопрос", "Продать?", null, "Да", "Нет");
        Player.Run();
        Shows("Продать?");
        Click("Нет");
        Assert.Equal((Button)1, answer.Value.Button);
        Assert.False(Message.IsExist);
    }
}
