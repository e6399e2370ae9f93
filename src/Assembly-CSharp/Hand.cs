/// <summary>
/// Distinguishes right from left hand; the default value 0 is Right.
/// </summary>
public enum Hand
{
	Right,
	Left
}
