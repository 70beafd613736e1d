/*
 * Turns one style definition into exactly one CSS declaration. Numeric types append px to the
 * parameter, the Textual family type wraps it in single quotes, and Exact types pass it through
 * unchanged. The remaining types ignore the parameter and use a fixed keyword.
 */
namespace XlsxToHtmlConverter.Base.Implementation;

using System;
using System.Collections.Generic;

using XlsxToHtmlConverter.Base.Specification;
using XlsxToHtmlConverter.Base.Specification.Html;

public class DefaultHtmlStylizer : IConverterBase<HtmlStyleDefinition, IEnumerable<KeyValuePair<string, string>>>
{
    /// <inheritdoc />
    public IEnumerable<KeyValuePair<string, string>> Convert(HtmlStyleDefinition value, ConverterContext context, ConverterConfiguration configuration)
    {
        // Any type without an arm throws ArgumentOutOfRangeException, so a new HtmlStyleType
        // member needs one here. For example, TextSizeNumeric with 14.67 gives font-size: 14.67px,
        // and TextFamilyTextual with Calibri gives font-family: 'Calibri'.
        var (property, content) = value.Type switch
        {
            HtmlStyleType.TextSizeNumeric => ("font-size", $"{value.Parameter}px"),
            HtmlStyleType.TextFamilyTextual => ("font-family", $"'{value.Parameter}'"),
            HtmlStyleType.TextWeightBold => ("font-weight", "bold"),
            HtmlStyleType.TextWeightNormal => ("font-weight", "normal"),
            HtmlStyleType.TextStyleItalic => ("font-style", "italic"),
            HtmlStyleType.TextStyleNormal => ("font-style", "normal"),
            HtmlStyleType.TextWidthExtended => ("font-stretch", "expanded"),
            HtmlStyleType.TextWidthCondensed => ("font-stretch", "condensed"),
            HtmlStyleType.TextWidthNormal => ("font-stretch", "normal"),
            HtmlStyleType.TextDecorationExact => ("text-decoration", value.Parameter),
            HtmlStyleType.TextTransformExact => ("text-transform", value.Parameter),
            HtmlStyleType.TextLetterSpacingNumeric => ("letter-spacing", $"{value.Parameter}px"),
            HtmlStyleType.AlignmentVerticalSuperscript => ("vertical-align", "super"),
            HtmlStyleType.AlignmentVerticalSubscript => ("vertical-align", "sub"),
            HtmlStyleType.AlignmentVerticalBaseline => ("vertical-align", "baseline"),
            HtmlStyleType.ForegroundExact => ("color", value.Parameter),
            HtmlStyleType.ForegroundNone => ("color", "transparent"),
            HtmlStyleType.BackgroundExact => ("background-color", value.Parameter),
            HtmlStyleType.DirectionExact => ("direction", value.Parameter),
            _ => throw new ArgumentOutOfRangeException(nameof(value)),
        };

        // A one-item sequence feeds straight into HtmlStyles.Apply or its constructor, where a
        // later declaration of the same property replaces this one.
        return [new(property, content)];
    }
}
