/*
 * Item holds one item's data as public fields: base properties, weapon stats, ammo and grenade
 * values, requirements and bonuses. The constructor fills the fields with defaults and assigns a
 * sequential Id from the static counter. CopyItem makes a shallow Item copy. CopyInventoryItem
 * makes an InventoryItem that keeps only the Id and one durability value.
 */
using System;

public class Item
{
    /// <summary>
    /// Базовые свойства
    /// </summary>
    public int Id;
    public string Name;
    public string Description;
    public string Image;
    public It ItemType;
    public int Power;
    public bool HighTech;
    public int Price;
    public bool Modable;
    /// <summary>
    /// The constructor replaces this two-element array with { 0, 1 }, and CopyInventoryItem reads
    /// element 1 as the inventory durability.
    /// </summary>
    public int[] Durability = new int[2];
    public int Weight;
    public int BonusHide;
    public int BonusTeplo;
    public bool TwoHanded; // Для двуручного оружия
    
    public bool Special;

    /// <summary>
    /// weapon
    /// Для оружия
    /// </summary>
    public int DamageBase, DamageRandom, Accuracy, WeapRange, Shoots;
    public Skill Skill;
    public int WeapRadius;
    public bool WeapExplBullets;
    public St SkillTable;

    /// <summary>
    /// ammo
    /// Для патронов
    /// </summary>
    public float GrenadeExp;
    public int GrenadePower;
    public GrenadeEffect Grenade;

    /// <summary>
    /// Новые поля
    /// </summary>
    public int WSpeed;
    public int ESpeed;

    /// <summary>
    /// Требования
    /// </summary>
    public int[] NeedLevels = new int[3];
    public int[] NeedStats = new int[4];
    public int[] NeedSkills = new int[6];

    /// <summary>
    /// Бонусы
    /// </summary>
    public int[] BonusStats = new int[4];
    public int[] BonusDefense = new int[6];
    /// <summary>
    /// The constructor does not set this field, so it stays null until assigned, as does Slots.
    /// </summary>
    public IntPair[] Bonuses;

    /// <summary>
    /// Слоты
    /// </summary>
    public Slot[] Slots;

    /// <summary>
    /// All instances share this counter. Each constructor call takes it as the new Id and then
    /// increments it, so the first Item built gets Id 0 and the next gets 1.
    /// </summary>
    public static int Count;

    /// <summary>
    /// Id comes from Count before the increment at the end, so Ids follow construction order.
    /// </summary>
    public Item()
    {
        /// Базовые свойства
        Id = Count;
        Name = "New Item";
        Description = String.Empty;
        Image = "nothing";
        ItemType = It.Item;
        Power = 0;
        HighTech = false;
        Price = 0;
        Modable = true;
        // This replaces the array from the field initializer, so a new item's durability pair is 0
        // and 1.
        Durability = new[] { 0, 1 };
        Weight = 0;
        BonusHide = 0;
        BonusTeplo = 0;
        TwoHanded = false;
        Special = false;
        /// Оружие
        DamageBase = 0;
        DamageRandom = 0;
        Accuracy = 0;
        WeapRange = 0;
        Shoots = 0;
        Skill = Skill.Pistol;
        WeapRadius = 0;
        WeapExplBullets = false;
        SkillTable = St.Base;
        /// Патроны
        GrenadeExp = 0f;
        GrenadePower = 0;
        Grenade.Effect = Effect.None;
        Grenade.Eff = 0;
        Grenade.EffDec = 0;
        /// Новые поля
        WSpeed = 0;
        ESpeed = 0;
        // These loop bounds match the array lengths 3, 4, 6, 4 and 6 from the field initializers.
        // If an array gets shorter without changing its loop, the loop throws
        // IndexOutOfRangeException.
        for (int i = 0; i < 3; i++)
        {
            NeedLevels[i] = 0;
        }
        for (int i = 0; i < 4; i++)
        {
            NeedStats[i] = 0;
        }
        for (int i = 0; i < 6; i++)
        {
            NeedSkills[i] = 0;
        }
        for (int i = 0; i < 4; i++)
        {
            BonusStats[i] = 0;
        }
        for (int i = 0; i < 6; i++)
        {
            BonusDefense[i] = 0;
        }
        // Total Item
        Count++;
    }

    /// <summary>
    /// The object initializer runs the constructor first, so Count still increments even though Id
    /// is then overwritten with this item's Id. The arrays, Bonuses and Slots are assigned by
    /// reference, so the copy shares them with the original, and changing an element in one shows
    /// in the other.
    /// </summary>
    [Obsolete("Больше не используется, Item заменен на InventoryItem",false)]
    public Item CopyItem()
   { return new Item{
                   Id = Id,
                   Name = Name,
                   Description = Description,
                   Image = Image,
                   ItemType = ItemType,
                   Power = Power,
                   HighTech = HighTech,
                   Price = Price,
                   Modable = Modable,
                   Durability = Durability,
                   Weight = Weight,
                   BonusHide = BonusHide,
                   BonusTeplo = BonusTeplo,
                   TwoHanded = TwoHanded,
                   Special = Special,
                   DamageBase = DamageBase,
                   DamageRandom = DamageRandom,
                   Accuracy = Accuracy,
                   WeapRange = WeapRange,
                   Shoots = Shoots,
                   Skill = Skill,
                   WeapRadius = WeapRadius,
                   WeapExplBullets = WeapExplBullets,
                   SkillTable = SkillTable,
                   GrenadeExp = GrenadeExp,
                   GrenadePower = GrenadePower,
                   Grenade = Grenade,
                   NeedLevels = NeedLevels,
                   NeedStats = NeedStats,
                   NeedSkills = NeedSkills,
                   BonusStats = BonusStats,
                   BonusDefense = BonusDefense,
                   Bonuses = Bonuses,
                   Slots = Slots,
                   ESpeed = ESpeed,
                   WSpeed = WSpeed };
   }

    /// <summary>
    /// The result carries only this item's Id, the second Durability element as Durrability (1 for
    /// a default Item) and ModId -1. All other data stays on the Item.
    /// </summary>
    public InventoryItem CopyInventoryItem()
    {
        return new InventoryItem
                   {
                       Id = Id,
                       Durrability = Durability[1],
                       ModId = -1
                   };
    }

}
