/// <summary>
/// Fourteen equipment slots; None sits at 12, before Grenade at 13.
/// </summary>
public enum Slot
{
	Head,
	Handleft,
	Handright,
	Body,
	Back,
	Belt,
	Legs,
	Transport,
	Pocketright,
	Pocketleft,
	Eyes,
	Chipset,
	None,
	Grenade
}
