/*
 * Holds a character's progression, equipment and combat state, and derives its stats from them.
 * The constructor zeroes the level, skill and upgrade arrays, then calls UpdatePlayer.
 * UpdatePlayer rebuilds Stats, Defense, Hide, Teplo, Power, Weight, Bonuses and Health from
 * Levels, UpsLog and the items in Slots. UpStat and RemoveBonuses also call it, so those derived
 * fields stay current only if it runs after any change to its inputs. CheckLevels and CheckSkills
 * turn stored experience into level and skill gains, and a hashtable keyed by hand, team and
 * number holds per-round damage.
 */
using System.Collections.Generic;

public class Character
{

    public Character()
    {
        Description = string.Empty;
        Avatar = string.Empty;
        Health[0] = 9999;

        for (int i = 0; i < 3; i++)
            Levels[i] = 0;
        for (int i = 0; i < 3; i++)
            LevelsExp[i] = 0;
        for (int i = 0; i < 12; i++)
            Slots[i] = null;
        for (int i = 0; i < 4; i++)
            UpsLog[i] = 0;
        for (int i = 0; i < 6; i++)
            Skills[i] = 0;
        for (int i = 0; i < 6; i++)
            SkillsExp[i] = 0;

        // Field initializers have already created every array, so UpdatePlayer can fill derived
        // values here, including resetting Health[0] to the computed maximum.
        UpdatePlayer();
    }

    public string Description;
    public string Avatar;
    public virtual string Name { get; set; }
    public virtual string DieMessage { get; set; }
    public InventoryItem[] Inventory;
    public virtual int MoneyGb { get; set; }
    public virtual int MoneyEun { get; set; }
    public virtual float Ups { get; set; }
    public float[] Health = new float[2];
    public int[] Levels = new int[3];
    protected float[] LevelsExp = new float[3];
    public float[] Stats = new float[4];
    public int[] Skills = new int[6];
    protected float[] SkillsExp = new float[6];
    public float[] UpsLog = new float[4];
    public int[] Defense = new int[6];
    public int Weight;
    public int Hide;
    public int Power;
    public int Move;
    public bool GrenadeUsed;
    public bool IsDead;
    public int Distance;
    public bool WannaGo;
    public int DeadRound;
    public bool Mclaud;
	public int Team;
    public float BattleExp;
    public int Victory;
    public int Defeat;
    public int Kills;
    public int Damage;
    public int GrenadeDamage;
    public int GrenadeKills;
    public int WonMoney;
	public int Num;
    public bool UseGrenade;
    public int Teplo;
	public bool Sleep;
    public UsedGrenade Grenade;

    public Dictionary<int, int> Bonuses = new Dictionary<int, int>(20);
    public InventoryItem[] Slots = new InventoryItem[12];
    public virtual Sex Sex { get; set; }
	public int[] Shoot = new int[2];
	public int[] Target = new int[2];
	public int[] Hits = new int[3];
    public int[, ] Bullets = new int[2, 4];
	private System.Collections.Hashtable _roundDamage = new System.Collections.Hashtable();
    public bool[] Gone = new bool[2];
    public bool[] Hitted = new bool[4];

    /// <summary>
    /// Virtual no-op hooks; experience only accumulates in a subclass that overrides them.
    /// </summary>
    public virtual void AddLevelsExp(int index, float value){ }

    public virtual void AddSkillsExp(int index, float value){ }

    ~Character()
    {
         _roundDamage.Clear();
         _roundDamage = null;
    }

    public float GetSkillsExp(int index)
    {
        return SkillsExp[index];
    }

    public float GetLevelsExp(int index)
    {
        return LevelsExp[index];
    }

    public void RemoveBonuses()
    {
        UpdatePlayer();
    }

    public void AddBonus(byte chanse)
    {
    }

    public int GetBonus(Bonus key)
    {
        // A bonus that no equipped item supplies reads as 0.
        return Bonuses.ContainsKey((int)key) ? Bonuses[(int)key] : 0;        
    }

    /// <summary>
    /// Recomputes every derived value from scratch, so it can be called any number of times.
    /// Example: Levels[1]=2, UpsLog[0]=1 and a summed Stat1 bonus of 3 give Stats[0]=10+2+1+3=16,
    /// before each item's BonusStats[0] is added.
    /// </summary>
    public void UpdatePlayer()
    {
        Weight = 0;
        Hide = 0;
        Teplo = 0;
        Power = 8;
        for (int i = 0; i < 6; i++)        
            Defense[i] = 0;
        
        // Without clearing, each call would add item bonuses on top of the previous totals.
        Bonuses.Clear();

        Stats[0] = 10 + Levels[1];
        Stats[1] = 10;
        Stats[2] = 10;
        Stats[3] = 10 + Levels[2];
		
        for (int i = 0; i < 12; i++)
		{
		    if (Slots[i] == null)
                continue;
            Item item = Slots[i].Get();
            if (item.Bonuses == null)
                continue;
            for (int j = 0; j < item.Bonuses.Length; j++)
            {
                // The same bonus key on several items is summed, not replaced.
                if (Bonuses.ContainsKey(item.Bonuses[j].Key))
                    Bonuses[item.Bonuses[j].Key] += item.Bonuses[j].Value;
                else
                    Bonuses.Add(item.Bonuses[j].Key, item.Bonuses[j].Value);
            }
		}

        for (int i = 0; i < 4; i++)
            Stats[i] += UpsLog[i];
		
        Stats[0] += GetBonus(Bonus.Stat1);
        Stats[1] += GetBonus(Bonus.Stat2);
        Stats[2] += GetBonus(Bonus.Stat3);
        Stats[3] += GetBonus(Bonus.Stat4);
        Defense[3] += GetBonus(Bonus.Defense3);
        Defense[4] += GetBonus(Bonus.Defense4);
        Defense[5] += GetBonus(Bonus.Defense5);
        Hide += GetBonus(Bonus.Hide);
		
        for (int i = 0; i < 12; i++)        
		{
            if (Slots[i] == null)
                continue;
            Item item = Slots[i].Get();
            Stats[0] += item.BonusStats[0];
            Stats[1] += item.BonusStats[1];
            Stats[2] += item.BonusStats[2];
            Stats[3] += item.BonusStats[3];
            Defense[0] += item.BonusDefense[0];
            Defense[1] += item.BonusDefense[1];
            Defense[2] += item.BonusDefense[2];
            Defense[3] += item.BonusDefense[3];
            Defense[4] += item.BonusDefense[4];
            Defense[5] += item.BonusDefense[5];
            Hide += item.BonusHide;
            Teplo += item.BonusTeplo;
            Power += item.Power;
            Weight += item.Weight;
		}

        // Maximum health is six per point of Stats[2] plus the first level, e.g. 12*6+5=77.
        // Current health is refilled to that maximum.
        Health[1] = (Stats[2] * 6) + Levels[0];
        Health[0] = Health[1];
    }

    /// <summary>
    /// Raises each of the three level tracks by at most one step per call and reports whether any
    /// rose. Callers needing several steps must call it repeatedly.
    /// </summary>
    protected virtual bool CheckLevels()
    {
        int index = Levels[0];
        float exp = LevelsExp[0];
		bool up = false;
        if (index < 50 && exp >= LevelsTable.Level1ExpTable[index])
        {
            Levels[0]++;
            // Rewards are looked up by the level before the increment.
            MoneyGb += LevelsTable.Level1RewardGb[index];
            MoneyEun += LevelsTable.Level1RewardEun[index];
            Ups++;
			up = true;
        }		
		
        index = Levels[1];
        exp = LevelsExp[1];
        if (index < 22 && exp >= LevelsTable.Level2ExpTable[index])
        {
            Levels[1]++;
            MoneyGb += (int)exp;
			up = true;
        }				
			
        index = Levels[2];
        exp = LevelsExp[2];
        if (index <= 23 && exp >= LevelsTable.Level3ExpTable[index])
        {
            Levels[2]++;
            // The cast applies before the multiply, so exp 2.7 yields (int)2.7*100 = 200.
            MoneyGb += (int)exp * 100;
			up = true;
        }			

		return up;		
    }

    /// <summary>
    /// Each skill below 31 can gain one step per call when its experience reaches the table entry
    /// for its current value.
    /// </summary>
    protected virtual bool CheckSkills()
    {
        bool up = false;
        for (int i = 0; i < 6; i++)
        {
            int index = Skills[i];                 
            if (index > 30)
                continue;
            if (GetSkillsExp(i) >= LevelsTable.SkillsExpTable[index])
            {
                Skills[i]++;
				up = true;
            }
        }
        return up;
    }
	
	public void SetRoundDamage(int hand, int team, int num, int value) {
	    // Packs three indices into one key, e.g. hand 1, team 2, num 5 gives 1205. Keys stay
	    // distinct only while num is below 100 and team below 10.
	    int key = hand * 1000 + team * 100 + num;
	    if (_roundDamage.ContainsKey(key))
            _roundDamage[key] = value;
	    else
            _roundDamage.Add(key, value);
	}
	
    public int GetRoundDamage(int hand, int team, int num) {
	    int key = hand * 1000 + team * 100 + num;		
        // Hashtable values are boxed objects, hence the cast. Unknown keys read as 0.
        return  _roundDamage.ContainsKey(key) ? (int)_roundDamage[key] : 0;
	}
	
    public void SetBullets(int hand, int hit, int value)
    {
        // The array bounds limit hand to 0..1 and hit to 0..3.
        Bullets[hand, hit] = value;
    }
	
	
    public int GetBullets(int hand, int hit)
    {
        return Bullets[hand, hit];
    }

    /// <summary>
    /// Index must be 0..3 to fit UpsLog. The recompute makes the spent upgrade show in Stats
    /// immediately.
    /// </summary>
    public virtual void UpStat(int index)
    {
        Ups--;
        UpsLog[index]++;										   
        UpdatePlayer();
    }
}
