using System.Text.RegularExpressions;

public static class StringExtensions
{
    /// <summary>
    /// The text without its rich text tags, e.g. "<b>Pack</b>" gives "Pack".
    /// </summary>
    public static string RichToPlainText(this string text)
    {
        return Regex.Replace(text, "<[^>]*>", string.Empty);
    }
}
