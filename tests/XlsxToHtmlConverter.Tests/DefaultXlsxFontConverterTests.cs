/*
 * Tests DefaultXlsxFontConverter with a default configuration, building spreadsheet font and
 * DrawingML run-property elements from markup. The expected strings fix both the values and the
 * order of declarations. The sizes show points turned into pixels at 4/3 and rounded to two
 * digits: 11 gives 14.67px. Wrapper runs one formatter, requires a single HtmlElement back that
 * keeps the same child list, and renders its tag and style.
 */
namespace XlsxToHtmlConverter.Tests;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using OX = DocumentFormat.OpenXml.Spreadsheet;

using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Xunit;

using XlsxToHtmlConverter.Base.Implementation;
using XlsxToHtmlConverter.Base.Specification;
using XlsxToHtmlConverter.Base.Specification.Html;
using XlsxToHtmlConverter.Base.Specification.Xlsx;

public class DefaultXlsxFontConverterTests
{
    /// <summary>
    /// A null context gets a new one, so caching across calls only happens when a test passes the
    /// same context.
    /// </summary>
    internal static XlsxStylesLayer Convert(OpenXmlElement? element, ConverterContext? context = null)
    {
        return new DefaultXlsxFontConverter().Convert(element!, context ?? new(), new ConverterConfiguration());
    }

    internal static string Css(IEnumerable<KeyValuePair<string, string>> styles)
    {
        return string.Join("; ", styles.Select(x => $"{x.Key}: {x.Value}"));
    }

    internal static OX::Font Font(string children)
    {
        return new($"<font xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\">{children}</font>");
    }

    internal static RunProperties Run(string attributes, string children = "")
    {
        return new($"<a:rPr xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" {attributes}>{children}</a:rPr>");
    }

    private static string Wrapper(XlsxStylesLayer layer, int index, List<object> children)
    {
        var element = Assert.IsType<HtmlElement>(Assert.Single(layer.Formatters[index](children)));
        Assert.Same(children, element.Children);
        return $"<{element.Tag} style=\"{Css((HtmlStyles)element.Attributes["style"])}\">";
    }

    [Fact]
    public void SpreadsheetFontBecomesCss()
    {
        Assert.Equal("font-weight: bold; font-style: italic; font-size: 14.67px; font-family: 'Calibri'; text-decoration: line-through underline",
            Css(Convert(Font("<b/><i/><sz val=\"11\"/><name val=\"Calibri\"/><strike/><u/>")).Styles));
        // An sz element without a val adds nothing, so only the bold declaration remains.
        Assert.Equal("font-weight: bold", Css(Convert(Font("<sz/><b/>")).Styles));
    }

    [Fact]
    public void DrawingRunPropertiesBecomeCss()
    {
        // sz 1400 and spc 150 are hundredths of a point: 14pt is 18.67px and 1.5pt is 2px.
        Assert.Equal("font-size: 18.67px; font-weight: bold; letter-spacing: 2px; text-transform: uppercase; color: transparent; font-family: 'Segoe UI'; direction: rtl",
            Css(Convert(Run("sz=\"1400\" b=\"1\" cap=\"all\" spc=\"150\"", "<a:noFill/><a:latin typeface=\"Segoe UI\"/><a:rtl/>")).Styles));
    }

    [Fact]
    public void UncombinableDecorationsWrapTheChildrenInSpans()
    {
        var context = new ConverterContext();
        var children = new List<object>() { "text" };

        var underline = Convert(Font("<u val=\"double\"/>"), context);
        Assert.Equal("<span style=\"text-decoration: underline double\">", Wrapper(underline, 0, children));
        // The double underline appears only as a formatter, never as a Styles entry, and it is the
        // only formatter.
        Assert.Single(underline.Formatters);

        var drawing = Convert(Run("strike=\"dblStrike\" u=\"wavyHeavy\""), context);
        // The double strike and the wavy heavy underline each need their own span, in that order.
        Assert.Equal(2, drawing.Formatters.Count);
        Assert.Equal("<span style=\"text-decoration: line-through double\">", Wrapper(drawing, 0, children));
        Assert.Equal("<span style=\"text-decoration: underline wavy 4px\">", Wrapper(drawing, 1, children));

        var again = Convert(Font("<u val=\"double\"/>"), context);
        // Converting the same markup with the same context must return the very same attributes
        // object, not an equal copy.
        Assert.Same(((HtmlElement)underline.Formatters[0](children)[0]).Attributes, ((HtmlElement)again.Formatters[0](children)[0]).Attributes);
    }

    [Fact]
    public void ValuesThatTurnStylesOffOrShiftText()
    {
        Assert.Equal("font-weight: normal; font-style: normal; text-decoration: none; font-stretch: condensed; vertical-align: super",
            Css(Convert(Font("<b val=\"0\"/><i val=\"0\"/><strike val=\"0\"/><condense/><u val=\"none\"/><vertAlign val=\"superscript\"/>")).Styles));

        var drawing = Convert(Run("b=\"0\" strike=\"sngStrike\" u=\"heavy\""));
        Assert.Equal("font-weight: normal; text-decoration: line-through", Css(drawing.Styles));
        // The single strike stays a declaration, while the heavy underline still becomes a span
        // with a 4px thickness.
        Assert.Equal("<span style=\"text-decoration: underline 4px\">", Wrapper(drawing, 0, new()));
    }

    [Fact]
    public void NumbersIgnoreTheCurrentCulture()
    {
        var culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // Under German formatting, 14.67 would print as 14,67, so this checks invariant
            // formatting.
            Assert.Equal("font-size: 14.67px", Css(Convert(Font("<sz val=\"11\"/>")).Styles));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void NullElementGivesAnEmptyLayer()
    {
        // The null element passes through the null-forgiving call, and the converter must return
        // an empty layer rather than throw.
        var layer = Convert(null);
        Assert.Empty(layer.Styles);
        Assert.Empty(layer.Formatters);
    }
}
