/// <summary>
/// Records a grenade by name together with an Effect value.
/// </summary>
public struct UsedGrenade
{
	public string Name;

	public Effect Effect;
}
