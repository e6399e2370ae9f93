/// <summary>
/// Two-value enum where Male is 0 and Female is 1.
/// </summary>
public enum Sex
{
	Male,
	Female
}
