/*
 * Defines an inventory entry holding an item id, durability and mod id, where -1 means unset by
 * default. Entries are stored in PlayerPrefs under keys built from a prefix ("Item" or "Slot"), an
 * index and a field name, for example "Slot3Id". Saving and deleting work on one index at a time.
 * Loading walks the caller's array and fills only the indices whose Id key exists.
 */
using UnityEngine;

public class InventoryItem
{
    public int Id;
    public int Durrability;
	public int ModId;
	
	public InventoryItem() {
        Id = -1;
        Durrability = -1;
        ModId = -1;	
	}
	
    /// <summary>
    /// Looks up the shared item library by this entry's Id.
    /// </summary>
    public Item Get()
    {
        return Items.Lib[Id];
    }
	
	public InventoryItem CopyInventoryItem() 
	{
	    // Returns a new entry with the same three values, so changing the copy leaves the original
	    // as it was.
	    return new InventoryItem {Id = Id, Durrability = Durrability, ModId = ModId};
	}
}

public static class Inventory
{
    public static void DeleteInventoryItem(int id)
    {
       DeleteItem("Item" + id);
    }

    public static void SaveInventoryItem(int id, ref InventoryItem item)
    {                
        SaveItem("Item" + id, ref item);
    }

    public static void DeleteSlotItem(int id)
    {
        DeleteItem("Slot" + id); 
    }

    public static void SaveSlotItem(int id, ref InventoryItem item)
    {
        SaveItem("Slot" + id, ref item);
    }

    /// <summary>
    /// Removes all three keys, so a later load skips this index because its Id key is gone.
    /// </summary>
    private static void DeleteItem(string path)
    {
        PlayerPrefs.DeleteKey(path + "Id");
        PlayerPrefs.DeleteKey(path + "Durrability");
        PlayerPrefs.DeleteKey(path + "ModId");
    }

    private static void SaveItem(string path, ref InventoryItem item)
    {        
        PlayerPrefs.SetInt(path + "Id", item.Id);
        PlayerPrefs.SetInt(path + "Durrability", item.Durrability);
        PlayerPrefs.SetInt(path + "ModId", item.ModId);
    }

    public static void LoadInventoryItemsTo(ref InventoryItem[] inventoryItems)
    {
        LoadItemsTo("Item", ref inventoryItems);
    }

    public static void LoadSlotItemsTo(ref InventoryItem[] inventoryItems)
    {
        LoadItemsTo("Slot", ref inventoryItems);
    }

    private static void LoadItemsTo(string name, ref InventoryItem[] inventoryItems)
    {
        // The array's length decides how many indices are read; keys beyond it are ignored.
        int length = inventoryItems.Length;
        for (int i = 0; i < length; i++)
        {
            string path = name + i;
            // An index with no stored Id keeps whatever the array already held there. When the Id
            // key exists, a missing durability key reads as 0 and a missing mod key as -1.
            if (!PlayerPrefs.HasKey(path + "Id"))
                continue;
            inventoryItems[i] = new InventoryItem
            {
                Id = PlayerPrefs.GetInt(path + "Id", -1),
                Durrability = PlayerPrefs.GetInt(path + "Durrability", 0),
                ModId = PlayerPrefs.GetInt(path + "ModId", -1)
            };            
        }
    }
}
