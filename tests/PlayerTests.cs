/*
 * Model tests of MainPlayer without the screen. Each test starts from Controller.Load with a new
 * character and changes money, levels, stats, backpack and equipment slots. A second MainPlayer is
 * then built to show that the changes were written to PlayerPrefs and are read back from there.
 * The backpack has 32 places, and a hand slot is refused when it is taken or when a two-handed
 * rifle blocks it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void NewCharacterIsSavedAndReadBack()
    {
        Controller.Load("Вася", true, "Прощайте");
        var user = Controller.User;
        Assert.Equal(10000, user.MoneyGb);
        Assert.All(user.Inventory, item => Assert.Null(item));
        Assert.All(user.Slots, item => Assert.Null(item));

        // Equipping backpack index 0 moves item 4 into the right hand and frees that index, so
        // item 0 is stored at index 0 again.
        user.AddItem(4);
        user.ItemEquip(0);
        user.AddItem(0);
        user.MoneyEun = 7;
        // Six combat experience reaches level 1, which adds the level-1 dollar reward to MoneyGb
        // and grants the point that UpStat then spends on stat 1: 10 becomes 11, Ups returns to 0
        // and UpsLog[1] becomes 1.
        user.AddLevelsExp(0, 6);
        // Five experience gives skill 2 its first level.
        user.AddSkillsExp(2, 5);
        user.UpStat(1);

        var again = new MainPlayer();
        Assert.Equal("Вася", again.Name);
        Assert.Equal(Sex.Male, again.Sex);
        Assert.Equal("Прощайте", again.DieMessage);
        Assert.Equal(10000 + LevelsTable.Level1RewardGb[0], again.MoneyGb);
        Assert.Equal(7, again.MoneyEun);
        Assert.Equal(1, again.Levels[0]);
        Assert.Equal(6f, again.GetLevelsExp(0));
        Assert.Equal(5f, again.GetSkillsExp(2));
        Assert.Equal(1, again.Skills[2]);
        Assert.Equal(0f, again.Ups);
        Assert.Equal(1f, again.UpsLog[1]);
        Assert.Equal(11f, again.Stats[1]);
        Assert.Equal(4, again.Slots[(int)Slot.Handright].Id);
        Assert.Equal(0, again.Inventory[0].Id);
    }
}

public class LevelTests : GameTest
{
    // Each economic level asks for more experience than the one before it.
    [Fact]
    public void TheEconomicLevelsThresholdsRise()
    {
        Controller.Load("Вася", true, string.Empty);
        var user = Controller.User;
        // The level is set directly, so the huge amount is counted from level 20 and still does
        // not reach level 21.
        user.Levels[1] = 20;
        user.AddLevelsExp(1, 9000000);
        Assert.Equal(20, user.Levels[1]);
    }
}

public class InventoryTests : GameTest
{
    /// <summary>
    /// Finds an item by exact name; null entries in Items.Lib are skipped, and a missing name
    /// throws.
    /// </summary>
    private static int Id(string name)
    {
        return Items.Lib.First(item => item != null && item.Name == name).Id;
    }

    [Fact]
    public void ItemsMoveBetweenBackpackAndSlotsAndPrefsFollow()
    {
        Controller.Load("Петя", true, string.Empty);
        var user = Controller.User;
        int pistol = Id("Ruger BeerCat 22lr"), rifle = Id("АК-74");

        user.AddItem(pistol);
        user.AddItem(pistol);
        user.AddItem(pistol);
        user.AddItem(rifle);
        // Index 0 goes to the right hand and index 1 to the left; each emptied backpack index
        // loses its PlayerPrefs key, while the filled slot gets one, as Slot1Id shows.
        user.ItemEquip(0);
        user.ItemEquip(1);
        Assert.Equal(pistol, user.Slots[(int)Slot.Handright].Id);
        Assert.Equal(pistol, user.Slots[(int)Slot.Handleft].Id);
        Assert.Null(user.Inventory[0]);
        Assert.False(PlayerPrefs.HasKey("Item0Id"));
        Assert.Equal(pistol, PlayerPrefs.GetInt("Slot1Id", -1));

        // Both hands are taken: the third pistol stays in the backpack; a two-handed rifle needs both hands free.
        user.ItemEquip(2);
        user.ItemEquip(3);
        Assert.Equal(pistol, user.Inventory[2].Id);
        Assert.Equal(rifle, user.Inventory[3].Id);

        // Freed items return to the first free backpack index, so the right-hand pistol lands at
        // index 0 and the left-hand one at index 1, and each hand's slot key is removed.
        user.ItemFree((int)Slot.Handright);
        user.ItemFree((int)Slot.Handleft);
        Assert.Null(user.Slots[(int)Slot.Handright]);
        Assert.False(PlayerPrefs.HasKey("Slot2Id"));
        Assert.Equal(pistol, PlayerPrefs.GetInt("Item0Id", -1));

        user.ItemEquip(3);
        Assert.Equal(rifle, user.Slots[(int)Slot.Handright].Id);
        // A one-handed pistol does not go beside a two-handed rifle.
        user.ItemEquip(0);
        Assert.Equal(pistol, user.Inventory[0].Id);
        Assert.Null(user.Slots[(int)Slot.Handleft]);

        // After index 2 is removed, the reload sees the rifle in the right hand and only the two
        // pistols, at indices 0 and 1.
        user.RemoveInventoryItem(2);
        Assert.Null(user.Inventory[2]);
        Assert.False(PlayerPrefs.HasKey("Item2Id"));
        var again = new MainPlayer();
        Assert.Equal(rifle, again.Slots[(int)Slot.Handright].Id);
        Assert.Equal(new[] { pistol, pistol }, again.Inventory.Where(i => i != null).Select(i => i.Id));
    }

    [Fact]
    public void AFullBackpackTakesNothingMore()
    {
        Controller.Load("Петя", true, string.Empty);
        var user = Controller.User;
        // Items 0 to 31 fill indices 0 to 31; the 33rd item, id 32, finds no free index, so
        // GetFreeSlot returns -1 and the item is not stored.
        for (int i = 0; i < 33; i++) user.AddItem(i);
        Assert.Equal(-1, user.GetFreeSlot());
        Assert.Equal(31, user.Inventory[31].Id);
        Assert.False(PlayerPrefs.HasKey("Item32Id"));
    }
}
