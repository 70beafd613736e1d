/*
 * Tests the colour converter through the font converter. Each helper wraps colour markup in a
 * spreadsheet font or in DrawingML run properties and returns the resulting CSS. The shared
 * context holds a minimal theme with only dk1, a system colour, and accent1, an RGB value, so
 * lookups of any other scheme name find nothing.
 */
namespace XlsxToHtmlConverter.Tests;

using DocumentFormat.OpenXml.Drawing;

using Xunit;

using XlsxToHtmlConverter.Base.Specification;

using static DefaultXlsxFontConverterTests;

public class DefaultXlsxColorConverterTests
{
    private static readonly ConverterContext Context = new()
    {
        Theme = new("<a:theme xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\"><a:themeElements><a:clrScheme name=\"Office\">" +
            "<a:dk1><a:sysClr val=\"windowText\" lastClr=\"000000\"/></a:dk1><a:accent1><a:srgbClr val=\"4472C4\"/></a:accent1></a:clrScheme></a:themeElements></a:theme>"),
    };

    private static string Color(string children, ConverterContext? context = null)
    {
        return Css(Convert(Font(children), context ?? Context).Styles);
    }

    private static string Drawing(string children)
    {
        return Css(Convert(Run("", children), Context).Styles);
    }

    [Fact]
    public void SpreadsheetColors()
    {
        Assert.Equal("color: #FF0000", Color("<color rgb=\"FFFF0000\"/>"));
        Assert.Equal("color: #0000FF", Color("<color indexed=\"12\"/>"));
        Assert.Equal("color: #000000", Color("<color theme=\"1\"/>"));
        // accent1 darkened by this tint must match the lumMod 75000 drawing case below; both give
        // #2F5597.
        Assert.Equal("color: #2F5597", Color("<color theme=\"4\" tint=\"-0.249977111117893\"/>"));
        Assert.Equal("color: #808080", Color("<color theme=\"1\" tint=\"0.5\"/>"));
    }

    [Fact]
    public void DrawingColors()
    {
        Assert.Equal("color: #C00000", Drawing("<a:solidFill><a:srgbClr val=\"C00000\"/></a:solidFill>"));
        Assert.Equal("background-color: #FFFF00", Drawing("<a:highlight><a:srgbClr val=\"FFFF00\"/></a:highlight>"));
        Assert.Equal("color: #2F5597", Drawing("<a:solidFill><a:schemeClr val=\"accent1\"><a:lumMod val=\"75000\"/></a:schemeClr></a:solidFill>"));
        // tx1 is renamed to dk1 before lookup and reaches that system colour's last colour value.
        Assert.Equal("color: #000000", Drawing("<a:solidFill><a:schemeClr val=\"tx1\"/></a:solidFill>"));
    }

    [Fact]
    public void UnresolvableColorsInherit()
    {
        // An empty context has no theme, so even a valid theme index resolves to inherit.
        Assert.Equal("color: inherit", Color("<color theme=\"4\"/>", new()));
        Assert.Equal("color: inherit", Color("<color auto=\"1\"/>"));
        Assert.Equal("color: inherit", Color("<color indexed=\"64\"/>"));
        // prstClr is not among the colour kinds GetColor handles, so it falls through to inherit.
        Assert.Equal("color: inherit", Drawing("<a:solidFill><a:prstClr val=\"red\"/></a:solidFill>"));
    }
}
