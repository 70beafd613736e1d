/*
 * Resolves a spreadsheet Color element, or the first child of a DrawingML fill or highlight, to a
 * CSS #RRGGBB string, and gives inherit when nothing resolves. Spreadsheet colours try an ARGB
 * value, then a theme index, then the indexed palette, and apply their tint. DrawingML colours
 * read srgbClr, sysClr or schemeClr and apply lumMod and lumOff. Theme lookups use the theme in
 * the ConverterContext, and each result goes through Format, which adjusts the HSL lightness.
 */
namespace XlsxToHtmlConverter.Base.Implementation;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using OX = DocumentFormat.OpenXml.Spreadsheet;

using System;
using System.Globalization;
using System.Linq;

using XlsxToHtmlConverter.Base.Specification;

public class DefaultXlsxColorConverter : IConverterBase<OpenXmlElement, string>
{
    /// <summary>
    /// The theme colours, by their spreadsheet index.
    /// </summary>
    private static readonly string[] ThemeColors = ["lt1", "dk1", "lt2", "dk2", "accent1", "accent2", "accent3", "accent4", "accent5", "accent6", "hlink", "folHlink"];

    /// <summary>
    /// The legacy indexed palette (ECMA-376 Part 1, 18.8.27).
    /// </summary>
    private static readonly string[] IndexedColors = ("000000 FFFFFF FF0000 00FF00 0000FF FFFF00 FF00FF 00FFFF 000000 FFFFFF FF0000 00FF00 0000FF FFFF00 FF00FF 00FFFF " +
        "800000 008000 000080 808000 800080 008080 C0C0C0 808080 9999FF 993366 FFFFCC CCFFFF 660066 FF8080 0066CC CCCCFF " +
        "000080 FF00FF FFFF00 00FFFF 800080 800000 008080 0000FF 00CCFF CCFFFF CCFFCC FFFF99 99CCFF FF99CC CC99FF FFCC99 " +
        "3366FF 33CCCC 99CC00 FFCC00 FF9900 FF6600 666699 969696 003366 339966 003300 333300 993300 993366 333399 333333").Split(' ');

    /// <inheritdoc />
    public string Convert(OpenXmlElement value, ConverterContext context, ConverterConfiguration configuration)
    {
        // Apply definitions from the spreadsheet Color element.
        if (value is OX::Color color)
        {
            var tint = color.Tint?.Value ?? 0;
            string? rgb = null;
            if (color.Rgb?.Value is not null)
            {
                // Keeps the last six hex digits, which drops the alpha byte: FFFF0000 becomes
                // FF0000.
                rgb = color.Rgb.Value[^6..];
            }
            else if (color.Theme?.Value is uint theme && theme < ThemeColors.Length)
            {
                // Spreadsheet theme indices list the light colour before the dark one, so index 1
                // maps to dk1.
                rgb = GetThemeColor(context, ThemeColors[theme]);
            }
            else if (color.Indexed?.Value is uint indexed && indexed < IndexedColors.Length)
            {
                // The palette has 64 entries, so index 64 or higher, like an auto colour, leaves
                // rgb null and produces inherit.
                rgb = IndexedColors[indexed];
            }

            // A negative tint scales lightness toward 0 and a positive one moves it toward 1. For
            // example, black (lightness 0) with tint 0.5 reaches 0.5.
            return Format(rgb, x => tint < 0 ? x * (1 + tint) : x * (1 - tint) + tint);
        }

        // Apply definitions from the colour child of a DrawingML fill or highlight.
        var child = value.FirstChild;
        // DrawingML percentages are in thousandths of a percent: a missing lumMod means 1, and
        // lumMod 75000 means 0.75.
        var modulation = (child?.GetFirstChild<LuminanceModulation>()?.Val?.Value ?? 100000) / 100000d;
        var offset = (child?.GetFirstChild<LuminanceOffset>()?.Val?.Value ?? 0) / 100000d;
        return Format(GetColor(child, context), x => x * modulation + offset);
    }

    private static string? GetColor(OpenXmlElement? element, ConverterContext context)
    {
        return element switch
        {
            RgbColorModelHex x => x.Val?.Value,
            SystemColor x => x.LastColor?.Value,
            SchemeColor x => GetThemeColor(context, x.Val?.InnerText switch
            {
                "tx1" => "dk1",
                "bg1" => "lt1",
                "tx2" => "dk2",
                "bg2" => "lt2",
                var name => name,
            }),
            _ => null,
        };
    }

    private static string? GetThemeColor(ConverterContext context, string? name)
    {
        // Finds the scheme entry whose local name matches, such as accent1, and resolves its inner
        // srgbClr or sysClr through GetColor. With no theme or no matching entry, the result is
        // null.
        return GetColor(context.Theme?.ThemeElements?.ColorScheme?.Elements().FirstOrDefault(x => x.LocalName == name)?.FirstChild, context);
    }

    /// <summary>
    /// Formats the colour as #RRGGBB after changing its HSL lightness, or gives inherit.
    /// </summary>
    private static string Format(string? rgb, Func<double, double> lightness)
    {
        if (rgb is null)
        {
            return "inherit";
        }

        var value = int.Parse(rgb, NumberStyles.HexNumber);
        var channels = new[] { value >> 16, value >> 8, value }.Select(x => (x & 255) / 255d).ToArray();
        var current = (channels.Max() + channels.Min()) / 2;
        var target = Math.Clamp(lightness(current), 0, 1);

        // Scaling each channel's distance from the lightness keeps hue and saturation; black and white, which have none, turn grey.
        var scale = (1 - Math.Abs(2 * target - 1)) / (1 - Math.Abs(2 * current - 1));
        // At lightness 0 or 1 the divisor is 0, giving infinity or NaN. A scale of 0 then sets
        // every channel to the target, so black with target 0.5 becomes #808080. In the normal
        // case, 4472C4 has lightness about 0.518, a tint of -0.25 gives about 0.388 and a scale
        // near 0.80, and the result is #2F5597.
        scale = double.IsFinite(scale) ? scale : 0;
        return "#" + string.Concat(channels.Select(x => ((int)Math.Round((target + (x - current) * scale) * 255)).ToString("X2")));
    }
}
