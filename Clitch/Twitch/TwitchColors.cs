/*
 * A fixed palette of interface colors, each parsed once from a hex string when the class is first
 * used.
 */
using System.Drawing;

namespace Clitch.Twitch
{
    /// <summary>
    /// Text colors go from dark to light, plus a highlight, a button color and a light background.
    /// </summary>
    public static class TwitchColors
    {
        public static readonly Color DarkText = ColorTranslator.FromHtml("#32323E");
        public static readonly Color MediumText = ColorTranslator.FromHtml("#8C8C8C");
        public static readonly Color LightText = ColorTranslator.FromHtml("#FFFFFF");

        public static readonly Color HighlightColor = ColorTranslator.FromHtml("#101014");

        public static readonly Color ButtonColor = ColorTranslator.FromHtml("#6441A5");

        public static readonly Color LightBackground = ColorTranslator.FromHtml("#F2F2F2");
    }
}
