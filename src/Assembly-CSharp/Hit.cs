/// <summary>
/// Lists hit locations Head, Body and Legs, plus a separate Crit value.
/// </summary>
public enum Hit
{
	Head,
	Body,
	Legs,
	Crit
}
