using System.Linq;
using UnityEngine.Host;
using Xunit;

public class BattlePageTests : ScreenTest
{
    private static void Arm(string weapon)
    {
        Controller.User.AddItem(Items.Lib.First(i => i != null && i.Name == weapon).Id);
        Controller.User.ItemEquip(0);
    }

    [Fact]
    public void EmptyHandsStartNoBattle()
    {
        Create("Вася");
        Click("Бой");
        Click("Начать бой");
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
        for (int step = 0; step < 3; step++)
        {
            Click(step == 0 ? "Начать бой" : "Сделать ход");
            var red = Entry("Красные").Rect.Value;
            var blue = Entry("Синие").Rect.Value;
            var log = TextScreen.Entries.Last(e => e.Kind == "label" && e.Rect.Value.x > red.x && e.Rect.Value.x < blue.x).Rect.Value;
            Assert.Equal(0, red.x);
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
        Click("none");
        var options = TextScreen.Entries.Where(e => e.Kind == "option").ToList();
        Assert.Equal(15, options.Count);
        Assert.Null(TextScreen.Find("Сделать ход"));
        Player.Click(options[3].Number);
        Assert.Equal(Battle.UserTargets[3].Idx, Controller.User.Target[0]);
        Assert.Equal(Battle.UserTargets[3].Idx, Controller.User.Target[1]);
        Assert.DoesNotContain(TextScreen.Entries, e => e.Kind == "option");

        Click("Стрелять левее");
        Click("Отойти вправо");
        Assert.Equal((int)Move.Left, Controller.User.Shoot[1]);
        Assert.Equal((int)Move.Right, Controller.User.Move);
        Assert.Equal("[x]", Entry("Отойти вправо").State);
        Click("Подойти ближе");
        Assert.True(Controller.User.WannaGo);

        var distance = Controller.User.Distance;
        Click("Сделать ход");
        Assert.NotEqual(distance, Controller.User.Distance);
        for (int i = 0; i < 300 && !Battle.BattleEnd; i++) Player.Click("Сделать ход");

        Shows("Бой окончен.");
        Shows("Вася за нанесенные повреждения в");
        Assert.Null(TextScreen.Find("Сделать ход"));
        Assert.Equal(1, Controller.User.Victory + Controller.User.Defeat);
        Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
    }
}

public class MessageTests : ScreenTest
{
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
