/// <summary>
/// Names three battle kinds, Standard, Special and Random, valued 0 to 2 by default.
/// </summary>
public enum BattleType
{
	Standard,
	Special,
	Random
}
