/*
 * Checks the item library directly, without the screen: the brief and full descriptions, the split
 * of items into the two shop lists, which categories accept which items, and how smoke and flare
 * grenade effects rise and wear off step by step.
 */
using System.Linq;
using Xunit;

public class ItemTests : GameTest
{
    /// <summary>
    /// First throws if no item has the name; the null slots in Items.Lib are skipped before Name is
    /// read.
    /// </summary>
    private static Item Named(string name)
    {
        return Items.Lib.First(item => item != null && item.Name == name);
    }

    [Fact]
    public void DescriptionsShortAndFull()
    {
        var tt = Named("Пистолет ТТ");
        var brief = Items.GetDescription(false, tt.Id);
        Assert.Contains("Пистолет ТТ", brief);
        Assert.Contains("<b>Стоимость: </b>$8000", brief);
        Assert.Contains("Количество на складе", brief);
        Assert.Contains(" • Повреждение: 6-10", brief);
        // The brief text has stock and damage but no durability, while the full text has
        // durability 20/20 and no stock line.
        Assert.DoesNotContain("/20", brief);

        var full = Items.GetDescription(true, tt.Id);
        Assert.Contains("<b>Прочность: </b>20/20", full);
        Assert.DoesNotContain("Количество на складе", full);

        var hiTech = Named("АН-94");
        Assert.Contains("25 EUN", Items.GetDescription(false, hiTech.Id));
        Assert.Contains("владение автоматическим оружием", Items.GetDescription(true, hiTech.Id));
    }

    [Fact]
    public void TheOldDescriptionListsTheSlotsThereAre()
    {
        var text = Items.GetOldDescription(true, Named("Ruger BeerCat 22lr").Id);
        Assert.Contains("можно взять в правую руку", text);
        Assert.Contains("можно взять в левую руку", text);
    }

    [Fact]
    public void ShopListsSplitStateAndHiTech()
    {
        Assert.Contains(Named("Пистолет ТТ").Id, Items.Gos);
        Assert.Contains(Named("АН-94").Id, Items.HiTech);
        Assert.All(Items.HiTech, id => Assert.True(Items.Lib[id].HighTech));
        // Every high-tech id must name a high-tech item, and the two list counts must add up to
        // the number of non-null items.
        Assert.Equal(Items.Lib.Count(item => item != null), Items.Gos.Count + Items.HiTech.Count);
    }

    [Fact]
    public void CheckItemCategories()
    {
        Assert.True(Items.CheckItem(Named("Пистолет ТТ"), 0));
        Assert.True(Items.CheckItem(Named("АК-74"), 1));
        Assert.False(Items.CheckItem(Named("АК-74"), 0));
        Assert.True(Items.CheckItem(Named("РГД-2"), 7));
        Assert.True(Items.CheckItem(Named("Ментаты"), 17));
        // Items that are worn nowhere are not on the back or the eyes, and no item is in category 8 or past 18.
        Assert.False(Items.CheckItem(Named("Ментаты"), 12));
        Assert.False(Items.CheckItem(Named("Ментаты"), 13));
        Assert.Contains(Items.Lib, item => item != null && Items.CheckItem(item, 12));
        // Category 12 matches some item, but no item matches category 8 or category 19.
        Assert.DoesNotContain(Items.Lib, item => item != null && (Items.CheckItem(item, 8) || Items.CheckItem(item, 19)));
    }

    [Fact]
    public void SmokeAndFlareRiseAndWearOff()
    {
        var smoke = Named("РГД-2").CopyInventoryItem();
        var flare = Named("ОР-1Т").CopyInventoryItem();
        var effects = new GrenadesEffects();
        effects.Add(0, smoke);
        effects.Add(1, flare);
        // A fresh smoke gives cover 10 at its place. The flare's light equals the flare's own
        // effect value.
        Assert.Equal(10f, effects.GetHide(0));
        Assert.Equal(flare.Get().Grenade.Eff, effects.GetLight(1));

        effects.Step();
        // One step takes the smoke from 10 to 9; after 31 steps in all, both effects read 0.
        Assert.Equal(9f, effects.GetHide(0));
        for (int i = 0; i < 30; i++) effects.Step();
        Assert.Equal(0f, effects.GetHide(0));
        Assert.Equal(0f, effects.GetLight(1));

        effects.Add(0, smoke);
        // Clear removes a smoke added just before it.
        effects.Clear();
        Assert.Equal(0f, effects.GetHide(0));
    }
}
