/*
 * Battle tests that need no screen: each loads a user, gives them a weapon, and drives
 * Controller.Battle directly, calling NewBattle and then NextStep until Battle.BattleEnd. GameTest
 * gives each test its own PlayerPrefs file, so money, levels and results start fresh. The tests
 * check team make-up, the battle log in Battle.SurfaceBattle, rewards, and the damage kept per
 * round.
 */
using System.Linq;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// At most 1000 steps; the assertion fails a battle that has not ended by then.
    /// </summary>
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

        // Battles are fought until the first level rises, or 60 at most. Each must log its end and
        // the user's damage, raise the first skill's experience and add one victory or defeat.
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
                // On a win, the level experience grows by the truncated battle experience: 12.7
                // before and 5.9 earned give 12 + 5 = 17.
                Assert.Equal((int)exp + (int)user.BattleExp, user.GetLevelsExp(0));
            }
        }

        Assert.Equal(1, user.Levels[0]);
        // The money is 10000 plus the first level's reward from LevelsTable, so nothing else may
        // pay out in these battles.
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
        // The user is in the teams exactly once, and the bots' names must all differ.
        Assert.Single(Battle.Teams.SelectMany(t => t.Players), p => p == Controller.User);
        var names = Battle.Teams.SelectMany(t => t.Players).Select(p => p.Name).ToList();
        Assert.Equal(names.Count, names.Distinct().Count());
        Assert.StartsWith("Начался бой", Battle.SurfaceBattle);
        Assert.Equal(15, Battle.UserTargets.Count);
    }

    [Fact]
    public void ASpectatorStaysOutOfTheBattle()
    {
        Controller.Load("Вася", true, string.Empty);
        Controller.User.AddItem(0);
        Controller.User.ItemEquip(0);
        // A Special battle with a null second argument leaves the user out of both teams and
        // counts them as dead.
        Controller.Battle.NewBattle(BattleType.Special, null);

        Assert.DoesNotContain(Controller.User, Battle.Teams.SelectMany(t => t.Players));
        Assert.Equal(15, Battle.Teams[0].Players.Count);
        Assert.True(Controller.User.IsDead);
    }

    // A bot of a random battle whose rolled weapon is one-handed gets a second one for the other hand.
    [Fact]
    public void RandomBotsFillTheOffHand()
    {
        Controller.Load("Вася", true, string.Empty);
        // Level 10 is set before the random battle is made.
        Controller.User.Levels[0] = 10;
        Controller.Battle.NewBattle(BattleType.Random);

        var bots = Battle.Teams.SelectMany(t => t.Players).Where(p => p != Controller.User).ToList();
        // Slot 2 holds the rolled weapon; unless it is two-handed, slot 1 must not be empty. The
        // second check makes sure at least one bot tests the one-handed case.
        Assert.All(bots, bot => Assert.True(bot.Slots[2].Get().TwoHanded || bot.Slots[1] != null, bot.Slots[2].Get().Name));
        Assert.Contains(bots, bot => !bot.Slots[2].Get().TwoHanded);
    }

    // Each round's damage is kept per target, for that round alone: whoever it names lost health in the round
    // (the winners are healed when the battle ends).
    [Fact]
    public void ALaunchersRoundDamageIsThatRoundsAlone()
    {
        Controller.Load("Вася", true, string.Empty);
        var user = Controller.User;
        user.AddItem(Items.Lib.First(i => i != null && i.Name == "РПГ").Id);
        user.ItemEquip(0);
        var rounds = 0;
        for (int battle = 0; battle < 20 && rounds < 10; battle++)
        {
            Controller.Battle.NewBattle();
            while (!Battle.BattleEnd && !user.IsDead)
            {
                // Every player's first health value is taken before the step, so that any target
                // with round damage can be compared after it.
                var health = Battle.Teams.Select(t => t.Players.Select(p => p.Health[0]).ToList()).ToList();
                Controller.Battle.NextStep();
                for (int t = 0; t < 2; t++)
                    for (int n = 0; n < Battle.Teams[t].Players.Count; n++)
                        if (user.GetRoundDamage(1, t, n) != 0 && !Battle.BattleEnd)
                            Assert.True(Battle.Teams[t].Players[n].Health[0] < health[t][n], "round " + rounds + ": " + Battle.Teams[t].Players[n].Name);
                // Only steps where the user hit anything count, and at least ten such steps are
                // needed within 20 battles.
                if (user.Hits[1] > 0) rounds++;
            }
        }
        Assert.True(rounds >= 10);
    }
}
