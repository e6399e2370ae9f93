/*
 * Keeps a fixed-size static catalogue of item definitions and builds on it: the static constructor
 * allocates the containers, calls ItemDb.Load and then InitShop, which splits the loaded ids into
 * two shop lists by the HighTech flag. The Get* helpers use LINQ Last to pick the last catalogue
 * entry that fits a slot or skill and required level, and return a copy from it. CheckItem maps a
 * numeric filter index to a test on one item. GetDescription and GetOldDescription both render the
 * same rich-text card for an item id: one through a shared StringBuilder, the other through string
 * concatenation and Str helpers.
 */
using System;
using System.Text;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public sealed class Items
{
	/// <summary>
	/// Fixed length of Lib; valid item ids for GetDescription and GetOldDescription are 0 to 385,
	/// since both index Lib directly.
	/// </summary>
	public const int MaxItems = 386;
	/// <summary>
	/// One builder shared by every GetDescription call; each call clears it first, so text from an
	/// earlier call never leaks into the next.
	/// </summary>
	private static readonly StringBuilder Sb;
	/// <summary>
	/// Indexed by item id and allowed to hold null gaps; InitShop and every Get* predicate skip
	/// null entries.
	/// </summary>
	public static Item[] Lib;
	/// <summary>
	/// Filled once by InitShop with the Id of each non-null item whose HighTech flag is set, in
	/// ascending Lib index order.
	/// </summary>
	public static List<int> HiTech;
	/// <summary>
	/// Filled once by InitShop with the Id of each non-null item whose HighTech flag is clear;
	/// together with HiTech it covers every loaded item exactly once.
	/// </summary>
	public static List<int> Gos;
	/// <summary>
	/// Eight rows of 21 values each; no code here reads it, and every row rises from its first
	/// column to its last.
	/// </summary>
	public static float[,] SkillEffTable;

	public Items()
	{
	}

	/// <summary>
	/// Allocation comes first, then the database load, then the shop split; InitShop reads Lib, so
	/// it must run after ItemDb.Load.
	/// </summary>
	static Items()
	{
		Sb = new StringBuilder();
		// Allocated before ItemDb.Load runs, so the loader has an array to work with; entries it
		// never assigns stay null.
		Lib = new Item[MaxItems];
		HiTech = new List<int>();
		Gos = new List<int>();
		SkillEffTable = new float[,]
		{
			{0.5f, 0.51f, 0.53f, 0.56f, 0.6f, 0.65f, 0.71f, 0.78f, 0.85f, 0.94f, 1.04f, 1.15f, 1.27f, 1.4f, 1.54f, 1.69f, 1.85f, 2.02f, 2.2f, 2.39f, 2.6f},
			{1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.55f, 1.7f, 1.85f, 2f, 2.15f, 2.35f, 2.55f, 2.75f, 2.95f, 3.15f, 3.4f, 3.7f, 4f, 4.5f, 5.25f, 6.5f},
			{1f, 1.05f, 1.1f, 1.15f, 1.2f, 1.25f, 1.3f, 1.35f, 1.4f, 1.45f, 1.5f, 1.6f, 1.7f, 1.8f, 1.9f, 2f, 2.15f, 2.3f, 2.45f, 2.65f, 3f},
			{1f, 1.05f, 1.1f, 1.15f, 1.2f, 1.25f, 1.3f, 1.35f, 1.4f, 1.45f, 1.5f, 1.6f, 1.7f, 1.8f, 1.9f, 2f, 2.15f, 2.3f, 2.45f, 2.65f, 3f},
			{1f, 1.05f, 1.1f, 1.15f, 1.2f, 1.25f, 1.3f, 1.35f, 1.4f, 1.45f, 1.5f, 1.6f, 1.7f, 1.8f, 1.9f, 2f, 2.15f, 2.3f, 2.45f, 2.65f, 3f},
			{0.9f, 0.92f, 0.93f, 0.95f, 0.97f, 1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f, 1.7f, 1.9f, 2.1f, 2.3f, 2.5f, 2.8f, 3.1f, 3.4f, 3.7f, 4f},
			{1.5f, 1.55f, 1.6f, 1.65f, 1.7f, 1.75f, 1.85f, 1.95f, 2.05f, 2.15f, 2.25f, 2.4f, 2.7f, 3f, 3.15f, 3.5f, 3.9f, 4.35f, 4.85f, 5.4f, 6f},
			{1f, 1.05f, 1.1f, 1.15f, 1.2f, 1.25f, 1.3f, 1.35f, 1.4f, 1.45f, 1.5f, 1.6f, 1.7f, 1.8f, 1.9f, 2f, 2.15f, 2.3f, 2.6f, 3f, 3.5f}
		};
		// Must come after Lib, HiTech and Gos are created and before InitShop, whose partition
		// reflects whatever Lib holds at that moment.
		ItemDb.Load();
		InitShop();
	}

	/// <summary>
	/// Sorts ids into HiTech or Gos by the item's own HighTech flag; running it twice would add
	/// every id a second time.
	/// </summary>
	private static void InitShop()
	{
		for (int i = 0; i < Lib.Length; i++)
		{
			Item item = Lib[i];
			if (item == null)
			{
				continue;
			}
			if (item.HighTech)
			{
				// Stores item.Id rather than the loop index i, so the lists hold whatever id the
				// item carries.
				HiTech.Add(item.Id);
			}
			else
			{
				Gos.Add(item.Id);
			}
		}
	}

	/// <summary>
	/// The level and hightech arguments do not narrow the search by tech; the result is the last
	/// Lib entry with a Head slot whose first required level is at most level. LINQ Last throws
	/// InvalidOperationException when nothing matches, for example a level below every head item's
	/// requirement.
	/// </summary>
	public static InventoryItem GetHead(int level, int hightech)
	{
		// Because Last scans the whole array, a later index wins over an earlier one: with
		// matching items at indices 10 and 40, the copy comes from index 40.
		return Lib.Last((Item it) => it != null && it.NeedLevels[0] <= level && it.Slots != null && it.Slots.Contains(Slot.Head)).CopyInventoryItem();
	}

	/// <summary>
	/// Same selection as GetHead, filtered on the Body slot; throws when no item fits.
	/// </summary>
	public static InventoryItem GetBody(int level, int hightech)
	{
		return Lib.Last((Item it) => it != null && it.NeedLevels[0] <= level && it.Slots != null && it.Slots.Contains(Slot.Body)).CopyInventoryItem();
	}

	/// <summary>
	/// Same selection as GetHead, filtered on the Legs slot; throws when no item fits.
	/// </summary>
	public static InventoryItem GetLegs(int level, int hightech)
	{
		return Lib.Last((Item it) => it != null && it.NeedLevels[0] <= level && it.Slots != null && it.Slots.Contains(Slot.Legs)).CopyInventoryItem();
	}

	/// <summary>
	/// Ignores level entirely: returns a copy of the last item flagged Special whose Skill equals
	/// the argument, and throws if none exists.
	/// </summary>
	public static InventoryItem GetSpecial(Skill skill)
	{
		return Lib.Last((Item it) => it != null && it.Special && it.Skill == skill).CopyInventoryItem();
	}

	/// <summary>
	/// Same selection as GetHead, filtered on the Back slot; throws when no item fits.
	/// </summary>
	public static InventoryItem GetHide(int level, int hightech)
	{
		return Lib.Last((Item it) => it != null && it.NeedLevels[0] <= level && it.Slots != null && it.Slots.Contains(Slot.Back)).CopyInventoryItem();
	}

	/// <summary>
	/// Selects by Skill alone, with no slot test, so any item with Skill.Pistol within the level
	/// limit can be returned.
	/// </summary>
	public static InventoryItem GetPistol(int level, int hightech)
	{
		return Lib.Last((Item it) => it != null && it.NeedLevels[0] <= level && it.Skill == Skill.Pistol).CopyInventoryItem();
	}

	/// <summary>
	/// Needs both Skill.Bomb and type Launcher, so bomb-skill items of other types, such as
	/// grenades, are never chosen here.
	/// </summary>
	public static InventoryItem GetLauncher(int level, int hightech)
	{
		return Lib.Last((Item it) => it != null && it.NeedLevels[0] <= level && it.Skill == Skill.Bomb && it.ItemType == It.Launcher).CopyInventoryItem();
	}

	/// <summary>
	/// Last item with Skill.Auto whose first required level is at most level; throws if none.
	/// </summary>
	public static InventoryItem GetAuto(int level, int hightech)
	{
		return Lib.Last((Item it) => it != null && it.NeedLevels[0] <= level && it.Skill == Skill.Auto).CopyInventoryItem();
	}

	/// <summary>
	/// Last item with Skill.Heavy whose first required level is at most level; throws if none.
	/// </summary>
	public static InventoryItem GetMachinegun(int level, int hightech)
	{
		return Lib.Last((Item it) => it != null && it.NeedLevels[0] <= level && it.Skill == Skill.Heavy).CopyInventoryItem();
	}

	/// <summary>
	/// Last item with Skill.Shotgun whose first required level is at most level; throws if none.
	/// </summary>
	public static InventoryItem GetShotgun(int level, int hightech)
	{
		return Lib.Last((Item it) => it != null && it.NeedLevels[0] <= level && it.Skill == Skill.Shotgun).CopyInventoryItem();
	}

	/// <summary>
	/// Last item with Skill.Sniper whose first required level is at most level; throws if none.
	/// </summary>
	public static InventoryItem GetSniper(int level, int hightech)
	{
		return Lib.Last((Item it) => it != null && it.NeedLevels[0] <= level && it.Skill == Skill.Sniper).CopyInventoryItem();
	}

	/// <summary>
	/// Requires a Handleft slot and excludes two-handed items, so an item that fits the left hand
	/// but is flagged TwoHanded is skipped.
	/// </summary>
	public static InventoryItem GetOneHand(int level, int hightech)
	{
		return Lib.Last((Item it) => it != null && it.NeedLevels[0] <= level && !it.TwoHanded && it.Slots != null && it.Slots.Contains(Slot.Handleft)).CopyInventoryItem();
	}

	/// <summary>
	/// Answers whether item passes filter number id: 0–6, 8, 14–16 and 18 compare SkillTable; 7,
	/// 9–11 and 17 compare ItemType; 12 and 13 test for a Back or Eyes slot. Ids 3, 14, 15, 16 and
	/// 18 run the same StandartPistol test. Any id outside 0–18 returns false. item must be
	/// non-null, because every case reads a member.
	/// </summary>
	public static bool CheckItem(Item item, int id)
	{
		switch (id)
		{
		case 0:
			if (item.SkillTable == St.OneShootPistol)
			{
				return true;
			}
			return false;
		case 1:
			if (item.SkillTable == St.StandartAuto)
			{
				return true;
			}
			return false;
		case 2:
			if (item.SkillTable == St.StandartSniper)
			{
				return true;
			}
			return false;
		case 3:
			if (item.SkillTable == St.StandartPistol)
			{
				return true;
			}
			return false;
		case 4:
			if (item.SkillTable == St.StandartHeavy)
			{
				return true;
			}
			return false;
		case 5:
			if (item.SkillTable == St.StandartShotgun)
			{
				return true;
			}
			return false;
		case 6:
			if (item.SkillTable == St.StandartBomb)
			{
				return true;
			}
			return false;
		case 7:
			if (item.ItemType == It.Grenade)
			{
				return true;
			}
			return false;
		case 8:
			if (item.SkillTable == St.None)
			{
				return true;
			}
			return false;
		case 9:
			if (item.ItemType == It.ArmourBody)
			{
				return true;
			}
			return false;
		case 10:
			if (item.ItemType == It.ArmourHead)
			{
				return true;
			}
			return false;
		case 11:
			if (item.ItemType == It.ArmourLegs)
			{
				return true;
			}
			return false;
		case 12:
			// Checks Slots for null before Contains, since an item may have no slot array.
			if (item.Slots != null && item.Slots.Contains(Slot.Back))
			{
				return true;
			}
			return false;
		case 13:
			if (item.Slots != null && item.Slots.Contains(Slot.Eyes))
			{
				return true;
			}
			return false;
		case 14:
			if (item.SkillTable == St.StandartPistol)
			{
				return true;
			}
			return false;
		case 15:
			if (item.SkillTable == St.StandartPistol)
			{
				return true;
			}
			return false;
		case 16:
			if (item.SkillTable == St.StandartPistol)
			{
				return true;
			}
			return false;
		case 17:
			if (item.ItemType == It.Medic)
			{
				return true;
			}
			return false;
		case 18:
			if (item.SkillTable == St.StandartPistol)
			{
				return true;
			}
			return false;
		default:
			return false;
		}
	}

	/// <summary>
	/// Builds one rich-text card for Lib[id]. full adds the durability maximum, extra level, stat,
	/// skill and bonus requirements and slot lines; the short form instead adds the stock line.
	/// Every optional line appears only when its value is non-zero. The result comes from ToString
	/// on the shared builder, so later calls do not change a string already returned.
	/// </summary>
	public static string GetDescription(bool full, int id)
	{
		// Setting Length to 0 empties the shared builder but keeps its capacity for reuse.
		Sb.Length = 0;
		Item item = Lib[id];
		// The first color tag stays open until the final closing tag after the description text,
		// so the whole card sits inside it.
		Sb.Append("<color=#003300ff><color=#800000ff><b>>> ");
		Sb.Append(item.Name);
		Sb.Append("</b></color>\n<b>Стоимость: </b>");
		// Currency layout depends on HighTech: a price of 150 prints as "$150" when the flag is
		// clear and as "150 EUN" when it is set.
		if (!item.HighTech)
		{
			Sb.Append("$");
		}
		Sb.Append(item.Price);
		if (item.HighTech)
		{
			Sb.Append(" EUN");
		}
		Sb.Append("\n<b>Вес: </b>");
		Sb.Append(item.Weight);
		Sb.Append("\n<b>Прочность: </b>");
		// Durability[0] always prints; in full mode it becomes "current/max", for example 40 and
		// 50 give "40/50".
		Sb.Append(item.Durability[0]);
		if (full)
		{
			Sb.Append("/");
			Sb.Append(item.Durability[1]);
			Sb.Append("\n");
		}
		// Only the short form gets the stock line; it is fixed text, not a value read from the
		// item.
		if (!full)
		{
			Sb.Append("<b> • Количество на складе: </b><i>неограничено</i>\n");
		}
		Sb.Append("<b><color=#000000ff> • Минимальный боевой уровень: ");
		// NeedLevels[0] always prints, while indices 1 and 2 print only in full mode and only when
		// non-zero.
		Sb.Append(item.NeedLevels[0]);
		Sb.Append("</color></b>\n");
		if (full)
		{
			if (item.NeedLevels[1] != 0)
			{
				Sb.Append("<color=#009900ff> • Минимальный экономический уровень: ");
				Sb.Append(item.NeedLevels[1]);
				Sb.Append("</color>\n");
			}
			if (item.NeedLevels[2] != 0)
			{
				Sb.Append("<color=#009900ff> • Минимальный производственный уровень: ");
				Sb.Append(item.NeedLevels[2]);
				Sb.Append("</color>\n");
			}
		}
		// Damage, accuracy, range, shot count and skill lines apply only to Weapon, Grenade and
		// Launcher types; other items skip straight to the radius check.
		if (item.ItemType == It.Weapon || item.ItemType == It.Grenade || item.ItemType == It.Launcher)
		{
			Sb.Append(" • Повреждение: ");
			Sb.Append(item.DamageBase);
			Sb.Append("-");
			// The upper damage bound is DamageBase + DamageRandom - 1: base 10 and random 5 print
			// "10-14". With random 1 it prints "10-10".
			Sb.Append(item.DamageBase + item.DamageRandom - 1);
			Sb.Append("\n • Точность стрельбы: ");
			Sb.Append(item.Accuracy);
			Sb.Append("%\n • Дальность стрельбы: ");
			Sb.Append(item.WeapRange);
			Sb.Append(" ходов\n • Количество выстрелов за раз: ");
			Sb.Append(item.Shoots);
			Sb.Append("\n • Умение, влияющее на эффективность применения: ");
			// A Skill not among the six listed cases appends nothing, leaving the label followed
			// directly by the newline.
			switch (item.Skill)
			{
			case Skill.Pistol:
				Sb.Append("владение пистолетами");
				break;
			case Skill.Bomb:
				Sb.Append("владение гранатами и бомбами");
				break;
			case Skill.Auto:
				Sb.Append("владение автоматическим оружием");
				break;
			case Skill.Heavy:
				Sb.Append("владение тяжелым оружием");
				break;
			case Skill.Shotgun:
				Sb.Append("владение дробовиками");
				break;
			case Skill.Sniper:
				Sb.Append("владение снайперскими винтовками");
				break;
			}
			Sb.Append("\n");
		}
		// Blast radius is shown only for grenades and launchers, and in both the short and full
		// forms.
		if (item.ItemType == It.Grenade || item.ItemType == It.Launcher)
		{
			Sb.Append(" • Радиус поражения: ");
			Sb.Append(item.WeapRadius);
			Sb.Append("\n");
		}
		if (full && item.ItemType == It.Grenade)
		{
			if (item.GrenadeExp != 0)
			{
				Sb.Append(" • Опыт за бросок гранаты: ");
				Sb.Append(item.GrenadeExp);
				Sb.Append(" exp\n");
			}
			// Reads item.Grenade inside the grenade branch, so a grenade item must carry a Grenade
			// object here. Only the Hide and Light effects produce a line.
			if (item.Grenade.Effect == Effect.Hide)
			{
				Sb.Append(" • Маскирующий эффект: ");
				Sb.Append(item.Grenade.Eff);
				Sb.Append(" %\n");
			}
			if (item.Grenade.Effect == Effect.Light)
			{
				Sb.Append(" • Демаскирующий эффект: ");
				Sb.Append(item.Grenade.Eff);
				Sb.Append(" %\n");
			}
		}
		if (full && item.ItemType == It.Weapon && item.WeapExplBullets)
		{
			Sb.Append(" • Стреляет разрывными патронами\n");
		}
		if (full && item.Special)
		{
			Sb.Append(" • Специальное оружие\n");
		}
		// Everything from here to the slot list appears only in full mode, in three colored
		// groups: stat and skill requirements, then bonuses, then the slots an item fits.
		if (full)
		{
			Sb.Append("<color=#800000ff>");
			// NeedStats indices 0–3 and NeedSkills indices 0–5 map to fixed labels; zero means no
			// requirement, so that line is left out.
			if (item.NeedStats[0] != 0)
			{
				Sb.Append(" • Требуемое количество силы: ");
				Sb.Append(item.NeedStats[0]);
				Sb.Append("\n");
			}
			if (item.NeedStats[1] != 0)
			{
				Sb.Append(" • Требуемое количество меткости: ");
				Sb.Append(item.NeedStats[1]);
				Sb.Append("\n");
			}
			if (item.NeedStats[2] != 0)
			{
				Sb.Append(" • Требуемое количество здоровья: ");
				Sb.Append(item.NeedStats[2]);
				Sb.Append("\n");
			}
			if (item.NeedStats[3] != 0)
			{
				Sb.Append(" • Требуемое количество выносливости: ");
				Sb.Append(item.NeedStats[3]);
				Sb.Append("\n");
			}
			if (item.NeedSkills[0] != 0)
			{
				Sb.Append(" • Минимальное владение пистолетами: ");
				Sb.Append(item.NeedSkills[0]);
				Sb.Append("\n");
			}
			if (item.NeedSkills[1] != 0)
			{
				Sb.Append(" • Минимальное владение гранатами и бомбами: ");
				Sb.Append(item.NeedSkills[1]);
				Sb.Append("\n");
			}
			if (item.NeedSkills[2] != 0)
			{
				Sb.Append(" • Минимальное владение автоматическим оружием: ");
				Sb.Append(item.NeedSkills[2]);
				Sb.Append("\n");
			}
			if (item.NeedSkills[3] != 0)
			{
				Sb.Append(" • Минимальное владение тяжелым оружием: ");
				Sb.Append(item.NeedSkills[3]);
				Sb.Append("\n");
			}
			if (item.NeedSkills[4] != 0)
			{
				Sb.Append(" • Минимальное владение дробовиками: ");
				Sb.Append(item.NeedSkills[4]);
				Sb.Append("\n");
			}
			if (item.NeedSkills[5] != 0)
			{
				Sb.Append(" • Минимальное владение снайперскими винтовками: ");
				Sb.Append(item.NeedSkills[5]);
				Sb.Append("\n");
			}
			Sb.Append("</color>");
			Sb.Append("<color=#000080ff>");
			if (item.BonusHide != 0)
			{
				Sb.Append(" • Маскировка: ");
				Sb.Append(item.BonusHide);
				Sb.Append("%\n");
			}
			if (item.BonusTeplo != 0)
			{
				Sb.Append(" • Эффективность тепловизора: ");
				Sb.Append(item.BonusTeplo);
				Sb.Append("%\n");
			}
			if (item.BonusStats[0] != 0)
			{
				Sb.Append(" • Сила: ");
				Sb.Append(item.BonusStats[0]);
				Sb.Append("\n");
			}
			if (item.BonusStats[1] != 0)
			{
				Sb.Append(" • Меткость: ");
				Sb.Append(item.BonusStats[1]);
				Sb.Append("\n");
			}
			if (item.BonusStats[2] != 0)
			{
				Sb.Append(" • Здоровье: ");
				Sb.Append(item.BonusStats[2]);
				Sb.Append("\n");
			}
			if (item.BonusStats[3] != 0)
			{
				Sb.Append(" • Выносливость: ");
				Sb.Append(item.BonusStats[3]);
				Sb.Append("\n");
			}
			if (item.BonusDefense[0] != 0)
			{
				Sb.Append(" • Броня головы: ");
				Sb.Append(item.BonusDefense[0]);
				Sb.Append("\n");
			}
			if (item.BonusDefense[1] != 0)
			{
				Sb.Append(" • Броня корпуса: ");
				Sb.Append(item.BonusDefense[1]);
				Sb.Append("\n");
			}
			if (item.BonusDefense[2] != 0)
			{
				Sb.Append(" • Броня ног: ");
				Sb.Append(item.BonusDefense[2]);
				Sb.Append("\n");
			}
			// Indices 3–5 of BonusDefense use the same body parts as 0–2 but are labelled as
			// percentages.
			if (item.BonusDefense[3] != 0)
			{
				Sb.Append(" • Броня головы (%): ");
				Sb.Append(item.BonusDefense[3]);
				Sb.Append("\n");
			}
			if (item.BonusDefense[4] != 0)
			{
				Sb.Append(" • Броня корпуса (%): ");
				Sb.Append(item.BonusDefense[4]);
				Sb.Append("\n");
			}
			if (item.BonusDefense[5] != 0)
			{
				Sb.Append(" • Броня ног (%): ");
				Sb.Append(item.BonusDefense[5]);
				Sb.Append("\n");
			}
			Sb.Append("</color>");
			if (!item.Modable)
			{
				Sb.Append(" • Предмет нельзя модифицировать\n");
			}
			// Without a slot array no equip lines are written at all, not even the two-handed one.
			if (item.Slots != null)
			{
				// TwoHanded replaces the per-slot list entirely, so a two-handed item shows one
				// line however many slots it lists.
				if (item.TwoHanded)
				{
					Sb.Append("<color=#808080ff>");
					Sb.Append(" • Предмет можно взять в две руки\n");
					Sb.Append("</color>");
				}
				else
				{
					Sb.Append("<color=#808080ff>");
					// Contains is used for each slot, so each line appears at most once and always
					// in this fixed order, whatever the array order or duplicates.
					if (item.Slots.Contains(Slot.Head))
					{
						Sb.Append(" • Предмет можно надеть на голову\n");
					}
					if (item.Slots.Contains(Slot.Handright))
					{
						Sb.Append(" • Предмет можно взять в правую руку\n");
					}
					if (item.Slots.Contains(Slot.Handleft))
					{
						Sb.Append(" • Предмет можно взять в левую руку\n");
					}
					if (item.Slots.Contains(Slot.Body))
					{
						Sb.Append(" • Предмет можно надеть на корпус\n");
					}
					if (item.Slots.Contains(Slot.Back))
					{
						Sb.Append(" • Предмет можно надеть на спину\n");
					}
					if (item.Slots.Contains(Slot.Belt))
					{
						Sb.Append(" • Предмет можно нацепить на пояс\n");
					}
					if (item.Slots.Contains(Slot.Legs))
					{
						Sb.Append(" • Предмет можно надеть на ноги\n");
					}
					if (item.Slots.Contains(Slot.Transport))
					{
						Sb.Append(" • Предмет можно использовать как транспорт\n");
					}
					if (item.Slots.Contains(Slot.Pocketright))
					{
						Sb.Append(" • Предмет можно положить в правый карман\n");
					}
					if (item.Slots.Contains(Slot.Pocketleft))
					{
						Sb.Append(" • Предмет можно положить в левый карман\n");
					}
					if (item.Slots.Contains(Slot.Eyes))
					{
						Sb.Append(" • Предмет можно использовать как очки\n");
					}
					if (item.Slots.Contains(Slot.Chipset))
					{
						Sb.Append(" • Предмет можно вставить как чипсет\n");
					}
					Sb.Append("</color>");
				}
			}
		}
		// The final closing tag closes the color tag opened at the start of the card.
		Sb.Append("<color=#003300ff><b>Описание:\n</b></color> • ");
		Sb.Append(item.Description);
		Sb.Append("</color>");
		return Sb.ToString();
	}

	/// <summary>
	/// Produces the same card layout as GetDescription, but by repeated string concatenation and
	/// the Str helpers, and passes the result through Str.Get. It does not touch the shared
	/// builder.
	/// </summary>
	public static string GetOldDescription(bool full, int id)
	{
		string text = string.Empty;
		Item item = Lib[id];
		// The price ternary follows the same rule as GetDescription: "$" before non-high-tech
		// prices, " EUN" after high-tech ones.
		text += Str.Colored("#800000ff", ">> " + item.Name) + "\n" + Str.Bold("Стоимость: " + (item.HighTech ? (item.Price + " EUN") : ("$" + item.Price))) + "\n" + Str.Bold("Вес: ") + item.Weight + Str.Bold("\nПрочность: ") + item.Durability[0];
		if (full)
		{
			text = text + "/" + item.Durability[1] + "\n";
		}
		if (!full)
		{
			text = text + Str.Bold(" • Количество на складе: ") + Str.Italic("неограничено") + "\n";
		}
		// Both the label and the value carry their own color tags inside the bold wrapper, unlike
		// GetDescription, which puts a single color around both.
		text = text + Str.Bold(Str.Colored("#000000ff", " • Минимальный боевой уровень: ") + Str.Colored("#000000ff", item.NeedLevels[0])) + "\n";
		if (full)
		{
			if (item.NeedLevels[1] != 0)
			{
				// The value's color differs from the label's here, whereas GetDescription prints
				// both in the label's color.
				text = text + Str.Colored("#009900ff", " • Минимальный экономический уровень: ") + Str.Colored("#000033ff", item.NeedLevels[1]) + "\n";
			}
			if (item.NeedLevels[2] != 0)
			{
				text = text + Str.Colored("#009900ff", " • Минимальный производственный уровень: ") + Str.Colored("#000033ff", item.NeedLevels[2]) + "\n";
			}
		}
		if (item.ItemType == It.Weapon || item.ItemType == It.Grenade || item.ItemType == It.Launcher)
		{
			// Same damage range rule as GetDescription: base 8 and random 3 give "8-10".
			text = text + " • Повреждение: " + item.DamageBase + "-" + (item.DamageBase + item.DamageRandom - 1) + "\n • Точность стрельбы: " + item.Accuracy + "%\n • Дальность стрельбы: " + item.WeapRange + " ходов\n • Количество выстрелов за раз: " + item.Shoots + "\n • Умение, влияющее на эффективность применения: ";
			switch (item.Skill)
			{
			case Skill.Pistol:
				text += "владение пистолетами";
				break;
			case Skill.Bomb:
				text += "владение гранатами и бомбами";
				break;
			case Skill.Auto:
				text += "владение автоматическим оружием";
				break;
			case Skill.Heavy:
				text += "владение тяжелым оружием";
				break;
			case Skill.Shotgun:
				text += "владение дробовиками";
				break;
			case Skill.Sniper:
				text += "владение снайперскими винтовками";
				break;
			}
			text += "\n";
		}
		if (item.ItemType == It.Grenade || item.ItemType == It.Launcher)
		{
			text = text + " • Радиус поражения: " + item.WeapRadius + "\n";
		}
		if (full && item.ItemType == It.Grenade)
		{
			if (item.GrenadeExp != 0)
			{
				text = text + " • Опыт за бросок гранаты: " + item.GrenadeExp + " exp\n";
			}
			if (item.Grenade.Effect == Effect.Hide)
			{
				text = text + " • Маскирующий эффект: " + item.Grenade.Eff + " %\n";
			}
			if (item.Grenade.Effect == Effect.Light)
			{
				text = text + " • Демаскирующий эффект: " + item.Grenade.Eff + " %\n";
			}
		}
		if (full && item.ItemType == It.Weapon && item.WeapExplBullets)
		{
			text += " • Стреляет разрывными патронами\n";
		}
		if (full && item.Special)
		{
			text += " • Специальное оружие\n";
		}
		if (full)
		{
			text += Str.StartColored("#800000ff");
			if (item.NeedStats[0] != 0)
			{
				text = text + " • Требуемое количество силы: " + item.NeedStats[0] + "\n";
			}
			if (item.NeedStats[1] != 0)
			{
				text = text + " • Требуемое количество меткости: " + item.NeedStats[1] + "\n";
			}
			if (item.NeedStats[2] != 0)
			{
				text = text + " • Требуемое количество здоровья: " + item.NeedStats[2] + "\n";
			}
			if (item.NeedStats[3] != 0)
			{
				text = text + " • Требуемое количество выносливости: " + item.NeedStats[3] + "\n";
			}
			if (item.NeedSkills[0] != 0)
			{
				text = text + " • Минимальное владение пистолетами: " + item.NeedSkills[0] + "\n";
			}
			if (item.NeedSkills[1] != 0)
			{
				text = text + " • Минимальное владение гранатами и бомбами: " + item.NeedSkills[1] + "\n";
			}
			if (item.NeedSkills[2] != 0)
			{
				text = text + " • Минимальное владение автоматическим оружием: " + item.NeedSkills[2] + "\n";
			}
			if (item.NeedSkills[3] != 0)
			{
				text = text + " • Минимальное владение тяжелым оружием: " + item.NeedSkills[3] + "\n";
			}
			if (item.NeedSkills[4] != 0)
			{
				text = text + " • Минимальное владение дробовиками: " + item.NeedSkills[4] + "\n";
			}
			if (item.NeedSkills[5] != 0)
			{
				text = text + " • Минимальное владение снайперскими винтовками: " + item.NeedSkills[5] + "\n";
			}
			text += Str.EndColored();
			text += Str.StartColored("#000080ff");
			if (item.BonusHide != 0)
			{
				text = text + " • Маскировка: " + item.BonusHide + "%\n";
			}
			if (item.BonusTeplo != 0)
			{
				text = text + " • Эффективность тепловизора: " + item.BonusTeplo + "%\n";
			}
			if (item.BonusStats[0] != 0)
			{
				text = text + " • Сила: " + item.BonusStats[0] + "\n";
			}
			if (item.BonusStats[1] != 0)
			{
				text = text + " • Меткость: " + item.BonusStats[1] + "\n";
			}
			if (item.BonusStats[2] != 0)
			{
				text = text + " • Здоровье: " + item.BonusStats[2] + "\n";
			}
			if (item.BonusStats[3] != 0)
			{
				text = text + " • Выносливость: " + item.BonusStats[3] + "\n";
			}
			if (item.BonusDefense[0] != 0)
			{
				text = text + " • Броня головы: " + item.BonusDefense[0] + "\n";
			}
			if (item.BonusDefense[1] != 0)
			{
				text = text + " • Броня корпуса: " + item.BonusDefense[1] + "\n";
			}
			if (item.BonusDefense[2] != 0)
			{
				text = text + " • Броня ног: " + item.BonusDefense[2] + "\n";
			}
			if (item.BonusDefense[3] != 0)
			{
				text = text + " • Броня головы (%): " + item.BonusDefense[3] + "\n";
			}
			if (item.BonusDefense[4] != 0)
			{
				text = text + " • Броня корпуса (%): " + item.BonusDefense[4] + "\n";
			}
			if (item.BonusDefense[5] != 0)
			{
				text = text + " • Броня ног (%): " + item.BonusDefense[5] + "\n";
			}
			text += Str.EndColored();
			if (!item.Modable)
			{
				text += " • Предмет нельзя модифицировать\n";
			}
			// Unlike GetDescription, TwoHanded is tested without first checking Slots for null, so
			// a two-handed item with no slot array still gets the two-handed line.
			if (item.TwoHanded)
			{
				text += Str.StartColored("#808080ff");
				text += " • Предмет можно взять в две руки\n";
				text += Str.EndColored();
			}
			else
			{
				text += Str.StartColored("#808080ff");
				// The null test sits inside the loop condition, so a null Slots gives zero
				// iterations but still emits the empty gray color pair around them.
				for (int i = 0; item.Slots != null && i < item.Slots.Length; i++)
				{
					// Lines follow the array's order, and each duplicate entry prints its line
					// again; GetDescription prints each slot once in a fixed order.
					if (item.Slots[i] == Slot.Head)
					{
						text += " • Предмет можно надеть на голову\n";
					}
					if (item.Slots[i] == Slot.Handright)
					{
						text += " • Предмет можно взять в правую руку\n";
					}
					if (item.Slots[i] == Slot.Handleft)
					{
						text += " • Предмет можно взять в левую руку\n";
					}
					if (item.Slots[i] == Slot.Body)
					{
						text += " • Предмет можно надеть на корпус\n";
					}
					if (item.Slots[i] == Slot.Back)
					{
						text += " • Предмет можно надеть на спину\n";
					}
					if (item.Slots[i] == Slot.Belt)
					{
						text += " • Предмет можно нацепить на пояс\n";
					}
					if (item.Slots[i] == Slot.Legs)
					{
						text += " • Предмет можно надеть на ноги\n";
					}
					if (item.Slots[i] == Slot.Transport)
					{
						text += " • Предмет можно использовать как транспорт\n";
					}
					if (item.Slots[i] == Slot.Pocketright)
					{
						text += " • Предмет можно положить в правый карман\n";
					}
					if (item.Slots[i] == Slot.Pocketleft)
					{
						text += " • Предмет можно положить в левый карман\n";
					}
					if (item.Slots[i] == Slot.Eyes)
					{
						text += " • Предмет можно использовать как очки\n";
					}
					if (item.Slots[i] == Slot.Chipset)
					{
						text += " • Предмет можно вставить как чипсет\n";
					}
				}
				text += Str.EndColored();
			}
		}
		// The description is wrapped in Str.MainTextColor, whereas GetDescription labels it with a
		// fixed color and closes its outer tag after it.
		text += Str.Colored(Str.MainTextColor, Str.Bold("Описание:\n") + " • " + item.Description);
		return Str.Get(text);
	}
}
