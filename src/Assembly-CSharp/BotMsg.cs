/// <summary>
/// Pairs a message text with a sex held as a raw byte, not Sex.
/// </summary>
public struct BotMsg
{
	public string Msg;

	public byte Sex;
}
