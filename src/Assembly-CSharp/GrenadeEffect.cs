/// <summary>
/// Bundles an Effect kind with two integer values, Eff and EffDec.
/// </summary>
public struct GrenadeEffect
{
	public Effect Effect;

	public int Eff;

	public int EffDec;
}
