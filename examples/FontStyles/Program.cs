/*
 * Opens the workbook named by the first argument read-only and prints the CSS that the default
 * font converter produces for each font-like element it finds. It searches every package part for
 * spreadsheet fonts, rich-text run properties and DrawingML character properties. One
 * ConverterContext holding the workbook theme is shared by all conversions, so theme colours
 * resolve and cached values are reused. After each element's own declarations, it prints the
 * wrapper elements that the layer's formatters build.
 */
namespace FontStyles;

using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using OX = DocumentFormat.OpenXml.Spreadsheet;

using System;
using System.Collections.Generic;
using System.Linq;

using XlsxToHtmlConverter.Base.Implementation;
using XlsxToHtmlConverter.Base.Specification;
using XlsxToHtmlConverter.Base.Specification.Html;

/// <summary>
/// Prints the CSS of every font in an .xlsx workbook.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: dotnet run --project examples/FontStyles -- book.xlsx");
            return 1;
        }

        using var document = SpreadsheetDocument.Open(args[0], false);
        var context = new ConverterContext() { Theme = document.WorkbookPart?.ThemePart?.Theme };
        var configuration = new ConverterConfiguration();
        var converter = new DefaultXlsxFontConverter();
        foreach (var part in document.GetAllParts())
        {
            var fonts = part.RootElement?.Descendants().Where(x => x is OX::Font or OX::RunProperties or TextCharacterPropertiesType) ?? [];
            foreach (var font in fonts)
            {
                var layer = converter.Convert(font, context, configuration);
                Console.WriteLine($"{part.Uri} {font.LocalName}: {Css(layer.Styles)}");
                // Each formatter is called with an empty child list only to get the wrapper
                // element it would build. Results that are not HtmlElement are skipped.
                foreach (var element in layer.Formatters.SelectMany(x => x([])).OfType<HtmlElement>())
                {
                    Console.WriteLine($"  <{element.Tag} style=\"{Css((HtmlStyles)element.Attributes["style"])}\">");
                }
            }
        }

        return 0;
    }

    private static string Css(IEnumerable<KeyValuePair<string, string>> styles)
    {
        return string.Join("; ", styles.Select(x => $"{x.Key}: {x.Value}"));
    }
}
