using System.Linq;
using Xunit;

public class BattleTests : GameTest
{
    private static void Fight()
    {
        Controller.Battle.NewBattle();
        for (int step = 0; step < 1000 && !Battle.BattleEnd; step++)
        {
            Controller.Battle.NextStep();
        }
        Assert.True(Battle.BattleEnd);
    }

    [Fact]
    public void ABattleRunsToItsEndAndPaysTheWinner()
    {
        Controller.Load("Вася", true, "Прощайте");
        var user = Controller.User;
        user.AddItem(0);
        user.ItemEquip(0);

        for (int battle = 0; battle < 60 && user.Levels[0] == 0; battle++)
        {
            float exp = user.GetLevelsExp(0), skill = user.GetSkillsExp(0);
            int victories = user.Victory, defeats = user.Defeat;
            Fight();
            Assert.Contains("Бой окончен.", Battle.SurfaceBattle);
            Assert.Contains(user.Name + "</color> за нанесенные повреждения в", Battle.SurfaceBattle);
            Assert.True(user.GetSkillsExp(0) > skill);
            Assert.Equal(victories + defeats + 1, user.Victory + user.Defeat);
            if (user.Victory > victories)
            {
                Assert.Equal((int)exp + (int)user.BattleExp, user.GetLevelsExp(0));
            }
        }

        Assert.Equal(1, user.Levels[0]);
        Assert.Equal(10000 + LevelsTable.Level1RewardGb[0], user.MoneyGb);
        Assert.Equal(1f, user.Ups);
    }

    [Fact]
    public void TeamsStartFullAndBotNamesDoNotClash()
    {
        Controller.Load("Вася", true, string.Empty);
        Controller.User.AddItem(0);
        Controller.User.ItemEquip(0);
        Controller.Battle.NewBattle();

        Assert.Equal(15, Battle.Teams[0].Players.Count);
        Assert.Equal(15, Battle.Teams[1].Players.Count);
        Assert.Single(Battle.Teams.SelectMany(t => t.Players), p => p == Controller.User);
        var names = Battle.Teams.SelectMany(t => t.Players).Select(p => p.Name).ToList();
        Assert.Equal(names.Count, names.Distinct().Count());
        Assert.StartsWith("Начался бой", Battle.SurfaceBattle);
        Assert.Equal(15, Battle.UserTargets.Count);
    }
}
