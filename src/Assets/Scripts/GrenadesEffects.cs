/*
 * Keeps running hide and light totals for two teams, index 0 and 1, built from grenade effects
 * that fade over time. Adding an effect raises its team's total at once. Each Step then lowers
 * every active effect by its decrement and subtracts the same amount from the total, so a total
 * falls back by exactly what was added. Clear drops all effects and zeroes both totals.
 */
using System.Collections.Generic;

public sealed class GrenadesEffects
{
    private readonly List<GrenadeEffect>[] _effects = new List<GrenadeEffect>[2];
    private readonly int[] _hide = new int[2];
    private readonly int[] _light = new int[2];

    public GrenadesEffects()
    {
        _effects[0] = new List<GrenadeEffect>();
        _effects[1] = new List<GrenadeEffect>();
    }

    public float GetHide(int team)
    {
        return _hide[team];
    }

    public float GetLight(int team)
    {
        return _light[team];
    }

    public void Add(int team, Effect effect, int eff, int effDec)
    {
        _effects[team].Add(new GrenadeEffect {Effect = effect, Eff = eff, EffDec = effDec});
        Add(team, effect, eff);
    }

	/// <summary>
	/// Only grenades whose effect is Hide or Light are recorded; any other effect is ignored.
	/// </summary>
	public void Add(int team, InventoryItem item) 
	{
		Item i = item.Get();
		if (i.Grenade.Effect == Effect.Hide)
		    Add(team, Effect.Hide, i.Grenade.Eff, i.Grenade.EffDec);
        if (i.Grenade.Effect == Effect.Light)
            Add(team, Effect.Light, i.Grenade.Eff, i.Grenade.EffDec);
	}		

    public void Step()
    {
        for (int team = 0; team < 2; team++)
        {
            // Walks backwards so that RemoveAt does not shift entries that have not been visited
            // yet.
            for (int i = _effects[team].Count - 1; i >= 0; i--)
            {
                GrenadeEffect effect = _effects[team][i];
                // Example: Eff 5 and EffDec 2 lower the total by 2, then 2, then remove the effect
                // and subtract the remaining 1, giving 5 in all.
                if ((effect.Eff - effect.EffDec) <= 0)
                {
                    _effects[team].RemoveAt(i);
                    Add(team, effect.Effect, -effect.Eff);
                }
                else
                {
                    effect.Eff -= effect.EffDec;
                    // Writes the decreased amount back into the list so the next Step starts from
                    // it.
                    _effects[team][i] = effect;
                    Add(team, effect.Effect, -effect.EffDec);                    
                }         
            }
        }
    }

    /// <summary>
    /// The team must be 0 or 1, since the arrays hold two entries; effects other than Hide and
    /// Light leave both totals unchanged.
    /// </summary>
    private void Add(int team, Effect effect, int eff)
    {
        switch (effect)
        {
            case Effect.Hide:
                _hide[team] += eff;
                break;
            case Effect.Light:
                _light[team] += eff;
                break;            
        }
    }

    public void Clear()
    {
        _effects[0].Clear();
        _effects[1].Clear();
        _hide[0] = 0;
        _hide[1] = 0;
        _light[0] = 0;
        _light[1] = 0;
    }
}
