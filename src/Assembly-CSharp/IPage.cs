/// <summary>
/// Contract for a page object exposing one parameterless Draw method to implement.
/// </summary>
public interface IPage
{
	void Draw();
}
