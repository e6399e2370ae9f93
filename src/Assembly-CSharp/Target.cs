/// <summary>
/// Pairs an integer index with a description string for that target.
/// </summary>
public struct Target
{
	public int Idx;

	public string Description;
}
