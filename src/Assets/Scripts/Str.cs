/*
 * Builds Unity rich-text markup strings with color, bold and italic tags. The Colored overloads
 * share one static StringBuilder and clear it at the start of each call, so the calls must not
 * overlap across threads. The Start and End helpers let callers wrap text that is assembled piece
 * by piece.
 */
using System.Text;

public static class Str
{
    public const string MainTextColor = "#003300ff";

    private static readonly StringBuilder Sb = new StringBuilder();

    public static string Get(string text)
    {
        return Colored(MainTextColor, text);
    }

    public static string Colored(string color, string text)
    {
        Sb.Length = 0;
        Sb.Append(@"<color=").Append(color).Append(">");
        Sb.Append(text);
        Sb.Append(@"</color>");
        return Sb.ToString();
    }

    /// <summary>
    /// Example: Colored("#ff0000ff", 5) returns "&lt;color=#ff0000ff&gt;5&lt;/color&gt;".
    /// </summary>
    public static string Colored(string color, int text)
    {
        Sb.Length = 0;
        Sb.Append(@"<color=").Append(color).Append(">");
        Sb.Append(text);
        Sb.Append(@"</color>");
        return Sb.ToString();        
    }

    /// <summary>
    /// The float is appended using the current culture's formatting, so the decimal separator can
    /// vary.
    /// </summary>
    public static string Colored(string color, float text)
    {
        Sb.Length = 0;
        Sb.Append(@"<color=").Append(color).Append(">");
        Sb.Append(text);
        Sb.Append(@"</color>");
        return Sb.ToString();                
    }

    /// <summary>
    /// Must be paired with EndColored; the color string is inserted as given, without checks.
    /// </summary>
    public static string StartColored(string color)
    {
        return @"<color=" + color + ">";
    }

    public static string EndColored()
    {
        return @"</color>";                
    }

    public static string Bold(string text)
    {
        return @"<b>" + text + @"</b>";        
    }

    public static string StartBold()
    {
        return @"<b>";
    }

    public static string EndBold()
    {
        return @"</b>";
    }

    public static string Italic(string text)
    {
        return @"<i>" + text + @"</i>";        
    }
}
