/// <summary>
/// Weapon skills; Shotgun's explicit 4 equals its implicit position, so Sniper is 5.
/// </summary>
public enum Skill
{
	Pistol,
	Bomb,
	Auto,
	Heavy,
	Shotgun = 4,
	Sniper
}
