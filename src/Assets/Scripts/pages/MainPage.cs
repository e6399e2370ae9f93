/*
 * Shows the character sheet from Controller.User: three levels and six skills, each with its
 * experience toward the next threshold, then four stats, health, money and the battle record. The
 * only change it makes is UpStat, through a + button that is drawn only while unspent points
 * remain. The loop counts 3, 4 and 6 match the name arrays.
 */
using UnityEngine;

public sealed class MainPage : IPage
{
    private static readonly string[] LevelNames = { "Боевой уровень", "Экономический уровень", "Производственный уровень" };
    private static readonly string[] StatNames = { "Сила", "Меткость", "Здоровье", "Выносливость" };
    private static readonly string[] SkillNames =
    {
        "Владение пистолетами", "Владение гранатами и бомбами", "Владение автоматическим оружием",
        "Владение тяжелым оружием", "Владение дробовиками", "Владение снайперскими винтовками"
    };

    public void Draw()
    {
        var user = Controller.User;
        GUILayout.Label(Str.Get(user.Name), Game.LabelCaptionStyle);
        var tables = new[] { LevelsTable.Level1ExpTable, LevelsTable.Level2ExpTable, LevelsTable.Level3ExpTable };
        for (int i = 0; i < 3; i++)
        {
            // The table is read at the current level, so Levels[i] = 2 shows tables[i][2]. Once
            // the level reaches the table's length there is no entry, and «-» is shown instead.
            var next = user.Levels[i] < tables[i].Length ? tables[i][user.Levels[i]].ToString() : "-";
            GUILayout.Label(Str.Get(Str.Bold(LevelNames[i] + ": ") + user.Levels[i] + " (опыт " + user.GetLevelsExp(i) + " / " + next + ")"));
        }

        // The point count is added only when Ups is above zero.
        GUILayout.Label(Str.Get(Str.Bold("Характеристики") + (user.Ups > 0 ? " (очков: " + user.Ups + ")" : string.Empty)));
        for (int i = 0; i < 4; i++)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(Str.Get(StatNames[i] + ": " + user.Stats[i]), LayoutOptions.Width200);
            // Because of the && short-circuit, no button is drawn at all when no points are left.
            if (user.Ups > 0 && GUILayout.Button("+"))
            {
                user.UpStat(i);
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.Label(Str.Get(Str.Bold("Здоровье: ") + user.Health[0] + "/" + user.Health[1]));

        GUILayout.Label(Str.Get(Str.Bold("Умения")));
        for (int i = 0; i < 6; i++)
        {
            // All six skills share SkillsExpTable, read at the skill's value in the same way as
            // the levels.
            var next = user.Skills[i] < LevelsTable.SkillsExpTable.Length ? LevelsTable.SkillsExpTable[user.Skills[i]].ToString() : "-";
            GUILayout.Label(Str.Get(SkillNames[i] + ": " + user.Skills[i] + " (" + user.GetSkillsExp(i) + " / " + next + ")"), Game.SkillsBoxStyle);
        }

        GUILayout.Label(Str.Get(Str.Bold("Деньги: ") + "$" + user.MoneyGb + ", " + user.MoneyEun + " EUN"));
        GUILayout.Label(Str.Get(Str.Bold("Победы: ") + user.Victory + ", " + Str.Bold("поражения: ") + user.Defeat));
    }
}
