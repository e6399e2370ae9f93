/// <summary>
/// Holds a single color entry, Main, which is also the default value 0.
/// </summary>
public enum Colors
{
	Main
}
