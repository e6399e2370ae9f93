/*
 * Keeps the player's name, money, levels, skills, stat points and equipment in memory, and mirrors
 * each change into PlayerPrefs so it survives restarts. The parameterless constructor rebuilds a
 * saved player from those keys. The other constructor starts a new player by assigning through the
 * property setters, which write each value back at once. Experience methods save the raw
 * experience, then let the base class check for level changes, and save the levels only when
 * something changed. Item methods move entries between Inventory and Slots and persist each move
 * through the Inventory helper.
 */
using System;
using UnityEngine;

public sealed class MainPlayer : Character
{
    private string _name;
    private int _moneyGb;
    private int _moneyEun;
    private Sex _sex;
    private string _dieMessage;
    private float _ups;

    /// <summary>
    /// Every value is loaded with a default for a first run, e.g. 10000 for MoneyGb. The loop
    /// counts 3, 6 and 4 match the key suffixes the save methods below write. UpdatePlayer runs
    /// last so it sees every loaded value.
    /// </summary>
    public MainPlayer()
    {
        Inventory = new InventoryItem[32];
        // Inventory is allocated before this call because the loader fills the array passed by
        // reference.
        global::Inventory.LoadInventoryItemsTo(ref Inventory);
        global::Inventory.LoadSlotItemsTo(ref Slots);
        _name = PlayerPrefs.GetString("Name", "Error");
        _moneyEun = PlayerPrefs.GetInt("MoneyEun", 0);
        _moneyGb = PlayerPrefs.GetInt("MoneyGb", 10000);
        _sex = (Sex)PlayerPrefs.GetInt("Sex", 0);
        _dieMessage = PlayerPrefs.GetString("DieMessage", string.Empty);
        _ups = PlayerPrefs.GetFloat("Ups", 0f);
        for(int i = 0; i < 3; i++)
        {
            Levels[i] = PlayerPrefs.GetInt("Levels" + i, 0);
            LevelsExp[i] = PlayerPrefs.GetFloat("LevelsExp" + i, 0f);
        }
        for(int i = 0; i < 6; i++)
        {
            Skills[i] = PlayerPrefs.GetInt("Skills" + i, 0);
            SkillsExp[i] = PlayerPrefs.GetFloat("SkillsExp" + i, 0f);
        }
        for(int i = 0; i < 4; i++)
        {
            UpsLog[i] = PlayerPrefs.GetFloat("UpsLog" + i, 0f);
        }
        UpdatePlayer();
    }

    /// <summary>
    /// Assigns through the setters so each value is also saved, and maps true to Sex 0 and false to
    /// Sex 1. Ups, levels, skills and items are not written here.
    /// </summary>
    public MainPlayer(string name, bool sex, string dieMessage)
    {
        Inventory = new InventoryItem[32];
        Name = name;
        MoneyGb = 10000;
        MoneyEun = 0;
        Sex = (Sex)(sex ? 0 : 1);
        DieMessage = dieMessage;
    }
     
    public override string Name
    {
        get { return _name; }
        set
        {
            _name = value;
            PlayerPrefs.SetString("Name", _name);
        }
    }

    public override int MoneyGb
    {
        get { return _moneyGb; }
        set
        {
            _moneyGb = value;
            PlayerPrefs.SetInt("MoneyGb", _moneyGb);
        }
    }

    public override int MoneyEun
    {
        get { return _moneyEun; }
        set
        {
            _moneyEun = value;
            PlayerPrefs.SetInt("MoneyEun", _moneyEun);
        }
    }

    public override Sex Sex
    {
        get { return _sex; }
        set
        {
            _sex = value;
            PlayerPrefs.SetInt("Sex", (int)_sex);
        }
    }

    public override String DieMessage
    {
        get { return _dieMessage; }
        set
        {
            _dieMessage = value;
            PlayerPrefs.SetString("DieMessage", _dieMessage);
        }
    }

    public override float Ups
    {
        get { return _ups; }
        set
        {
            _ups = value;
            PlayerPrefs.SetFloat("Ups", _ups);
        }
    }

    /// <summary>
    /// The value is truncated to an int before it is added, so 2.7 adds 2. The new total is saved
    /// before CheckLevels, and UpdatePlayer runs only when CheckLevels reports a change.
    /// </summary>
    public override void AddLevelsExp(int index, float value)
    {
        LevelsExp[index] += (int)value;
        PlayerPrefs.SetFloat("LevelsExp" + index, LevelsExp[index]);
        if(CheckLevels()) UpdatePlayer();
    }

    /// <summary>
    /// Unlike AddLevelsExp, the fractional part of the value is kept here.
    /// </summary>
    public override void AddSkillsExp(int index, float value)
    {
        SkillsExp[index] += value;
        PlayerPrefs.SetFloat("SkillsExp" + index, SkillsExp[index]);
        CheckSkills();
    }

    /// <summary>
    /// Spends one point through the Ups setter, which saves it, and records it in UpsLog under
    /// index before UpdatePlayer runs.
    /// </summary>
    public override void UpStat(int index)
    {
        Ups--;
        UpsLog[index]++;
        PlayerPrefs.SetFloat("UpsLog" + index, UpsLog[index]);
        UpdatePlayer();
    }

    /// <summary>
    /// Saves all three levels only when the base check reports a change, so an ordinary experience
    /// gain writes no level keys.
    /// </summary>
    protected override bool CheckLevels()
    {
        var changed = base.CheckLevels();
        if(changed) for(int i = 0; i < 3; i++) PlayerPrefs.SetInt("Levels" + i, Levels[i]);
        return changed;
    }

    protected override bool CheckSkills()
    {
        var changed = base.CheckSkills();
        if(changed) for(int i = 0; i < 6; i++) PlayerPrefs.SetInt("Skills" + i, Skills[i]);
        return changed;
    }

    /// <summary>
    /// Weapons are checked against slots 1 and 2: a two-handed weapon needs both empty, and a
    /// one-handed weapon is refused while either slot holds a two-handed item. Otherwise the item
    /// goes to the first of its listed slots that is not Slot.None and is empty. If none qualifies,
    /// nothing changes.
    /// </summary>
    public void ItemEquip(int id)
    {
        if(Inventory[id].Get().ItemType == It.Weapon)
        {
            if(Inventory[id].Get().TwoHanded)
            {
                if(Slots[1] != null || Slots[2] != null) return;
            }
            if(!Inventory[id].Get().TwoHanded)
            {
                if(Slots[1] != null && Slots[1].Get().TwoHanded) return;
                if(Slots[2] != null && Slots[2].Get().TwoHanded) return;
            }
        }
        var slot = (int)Slot.None;
        for(int i = 0; i < Inventory[id].Get().Slots.Length; i++)
        {
            var index = (int)Inventory[id].Get().Slots[i];
            if(Inventory[id].Get().Slots[i] != Slot.None && Slots[index] == null)
            {
                slot = index;
                break;
            }
        }
        if(slot != (int)Slot.None)
        {
            // The slot receives the result of CopyInventoryItem, then the inventory entry is
            // cleared and deleted before the slot is saved.
            Slots[slot] = Inventory[id].Get().CopyInventoryItem();
            RemoveInventoryItem(id);
            global::Inventory.SaveSlotItem(slot, ref Slots[slot]);
        }
    }

    /// <summary>
    /// Moves the item at Slots[id] to the first free inventory index. When GetFreeSlot returns -1
    /// because the inventory is full, the item stays equipped.
    /// </summary>
    public void ItemFree(int id)
    {
        var slot = GetFreeSlot();
        if(slot > -1)
        {
            // The reference is stored before RemoveSlotItem clears the slot; in the reverse order
            // null would be stored.
            Inventory[slot] = Slots[id];
            RemoveSlotItem(id);
            global::Inventory.SaveInventoryItem(slot, ref Inventory[slot]);
        }
    }

    private void RemoveSlotItem(int id)
    {
        Slots[id] = null;
        global::Inventory.DeleteSlotItem(id);
    }

    /// <summary>
    /// Returns the first null index, e.g. 3 when entries 0 to 2 are filled, or -1 when every entry
    /// is taken.
    /// </summary>
    public int GetFreeSlot()
    {
        for(int i = 0; i < Inventory.Length; i++)
        {
            if(Inventory[i] == null) return i;
        }
        return -1;
    }

    /// <summary>
    /// Does nothing when the inventory is full. Otherwise it stores the result of CopyInventoryItem
    /// on Items.Lib[id] and saves it at that index.
    /// </summary>
    public void AddItem(int id)
    {
        var slot = GetFreeSlot();
        if(slot < 0) return;
        Inventory[slot] = Items.Lib[id].CopyInventoryItem();
        global::Inventory.SaveInventoryItem(slot, ref Inventory[slot]);
    }

    /// <summary>
    /// Clears both the in-memory entry and its saved copy, so GetFreeSlot can return this index
    /// again.
    /// </summary>
    public void RemoveInventoryItem(int id)
    {
        Inventory[id] = null;
        global::Inventory.DeleteInventoryItem(id);
    }
}
