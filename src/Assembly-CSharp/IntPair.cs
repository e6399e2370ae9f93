/// <summary>
/// Mutable pair of two integers exposed as public Key and Value fields.
/// </summary>
public struct IntPair
{
	public int Key;

	public int Value;
}
