/// <summary>
/// Lists effect kinds None, Hide and Light; a zeroed field reads as None.
/// </summary>
public enum Effect
{
	None,
	Hide,
	Light
}
