/// <summary>
/// Three horizontal positions, Left, Center and Right, valued 0 to 2.
/// </summary>
public enum Move
{
	Left,
	Center,
	Right
}
