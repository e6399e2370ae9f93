public enum BattleType
{
	Standard,
	Special
}
