/// <summary>
/// Nine values: Base, OneShootPistol, six Standart entries in Skill's order, then None at 8.
/// </summary>
public enum St
{
	Base,
	OneShootPistol,
	StandartPistol,
	StandartBomb,
	StandartAuto,
	StandartHeavy,
	StandartShotgun,
	StandartSniper,
	None
}
