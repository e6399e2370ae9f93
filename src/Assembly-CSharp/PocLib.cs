/// <summary>
/// Holds only a name string; the struct has no other fields.
/// </summary>
public struct PocLib
{
	public string Name;
}
