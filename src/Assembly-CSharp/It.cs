/// <summary>
/// Item categories valued 0 to 8, from plain Item through three armour kinds.
/// </summary>
public enum It
{
	Item,
	Weapon,
	Grenade,
	Launcher,
	PartOfSet,
	Medic,
	ArmourHead,
	ArmourBody,
	ArmourLegs
}
