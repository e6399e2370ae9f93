/// <summary>
/// Groups a bot's name, sex, death message and preferred weapon Skill.
/// </summary>
public struct BotLib
{
	public string Name;

	public Sex Sex;

	public string DieMessage;

	public Skill WeaponLike;
}
