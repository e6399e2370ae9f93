/// <summary>
/// Names eight pages, from Login (0) through Map (7), in declaration order.
/// </summary>
public enum Page
{
	Login,
	Main,
	Shop,
	Help,
	Inventory,
	NewBattle,
	Battle,
	Map
}
