/*
 * Converts one font-related OpenXML element into an XlsxStylesLayer, which holds CSS styles and
 * span-wrapping formatters. Convert first reads the attributes of a DrawingML
 * TextCharacterPropertiesType, if the element is one, and then walks the element's direct
 * children: spreadsheet font parts, fills, typefaces, highlight and direction. Each recognised
 * value is turned into styles through the configured HtmlStylizer, and colours go through
 * XlsxColorConverter. Strike and underline kinds that fit a single text-decoration value are
 * collected and applied once at the end. Double, dashed, dotted, wavy and heavy kinds become
 * wrapping spans instead, and GetCommonStyleSet builds their style attributes once per context
 * cache.
 */
using Common = XlsxToHtmlConverter.Base.Implementation.DefaultXlsxCommon;

namespace XlsxToHtmlConverter.Base.Implementation;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using OX = DocumentFormat.OpenXml.Spreadsheet;

using System.Collections.Generic;
using System.Linq;
using System.Net;

using XlsxToHtmlConverter.Base.Specification;
using XlsxToHtmlConverter.Base.Specification.Html;
using XlsxToHtmlConverter.Base.Specification.Xlsx;

/// <summary>
/// Holds no state of its own; each Convert call builds a fresh layer, and the only shared data is
/// the span style attributes kept in the context cache.
/// </summary>
public class DefaultXlsxFontConverter : IConverterBase<OpenXmlElement, XlsxStylesLayer>
{
    /// <inheritdoc />
    public XlsxStylesLayer Convert(OpenXmlElement value, ConverterContext context, ConverterConfiguration configuration)
    {
        // A null element yields an empty layer with no styles and no formatters, so callers can
        // always apply the result.
        if (value is null)
        {
            return new XlsxStylesLayer(null);
        }

        var result = new XlsxStylesLayer(null);
        // Gathers text-decoration keywords from both the attribute branch and the child loop so
        // they can be joined into one value at the end; for example, a strike plus an underline
        // gives "line-through underline" rather than one replacing the other.
        var textDecorationExactParameters = new List<string>();

        // Apply definitions from TextCharacterPropertiesType element.
        if (value is TextCharacterPropertiesType properties)
        {
            // DrawingML sz is in hundredths of a point, so it is divided by 100 and scaled by 4/3;
            // for example, 1100 becomes 1100 * 4 / 3 / 100 = 14.666…, formatted by Common.Format.
            if (properties.FontSize?.Value is not null)
            {
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.TextSizeNumeric, Common.Format(properties.FontSize.Value * (4d / 3d / 100d), configuration)), context, configuration));
            }

            if (properties.Bold?.Value is not null)
            {
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, properties.Bold.Value ? HtmlStyleType.TextWeightBold : HtmlStyleType.TextWeightNormal), context, configuration));
            }

            if (properties.Italic?.Value is not null)
            {
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, properties.Italic.Value ? HtmlStyleType.TextStyleItalic : HtmlStyleType.TextStyleNormal), context, configuration));
            }

            if (properties.Strike?.Value is not null)
            {
                // Double strike cannot be written as a plain keyword in the collected list, so it
                // is rendered as a span wrapper with its own decoration style.
                if (properties.Strike.Value == TextStrikeValues.DoubleStrike)
                {
                    result.Formatters.Add(x => new()
                    {
                        new HtmlElement(HtmlElementType.Paired, "span", GetCommonStyleSet(context, configuration, CommonStyleType.StrikethroughDouble), x),
                    });
                }
                else if (properties.Strike.Value != TextStrikeValues.NoStrike)
                {
                    textDecorationExactParameters.Add("line-through");
                }

                // Resets the element's own decoration to "none" whenever Strike is present, even
                // for NoStrike; any collected keywords are applied after the child loop.
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.TextDecorationExact, "none"), context, configuration));
            }

            if (properties.Underline?.Value is not null)
            {
                // Words is treated exactly like Single, so both add a plain "underline" keyword.
                if (properties.Underline.Value == TextUnderlineValues.Single ||
                    properties.Underline.Value == TextUnderlineValues.Words)
                {
                    textDecorationExactParameters.Add("underline");
                }
                else if (properties.Underline.Value != TextUnderlineValues.None)
                {
                    // Every other non-None underline becomes a span. Dash, DashLong and DotDash
                    // map to dashed, and their Heavy forms to dashed 4px. Dotted and DotDotDash
                    // map to dotted, and their heavy forms to dotted 4px. Wavy maps to wavy, while
                    // WavyDouble and WavyHeavy both map to wavy 4px. Any value not listed, such as
                    // Heavy, falls to UnderlineHeavy.
                    result.Formatters.Add(x => new()
                    {
                        new HtmlElement(HtmlElementType.Paired, "span", GetCommonStyleSet(context, configuration, properties.Underline.Value switch
                        {
                            _ when properties.Underline.Value == TextUnderlineValues.Double => CommonStyleType.UnderlineDouble,
                            _ when properties.Underline.Value == TextUnderlineValues.Dash => CommonStyleType.UnderlineDashed,
                            _ when properties.Underline.Value == TextUnderlineValues.DashLong => CommonStyleType.UnderlineDashed,
                            _ when properties.Underline.Value == TextUnderlineValues.DotDash => CommonStyleType.UnderlineDashed,
                            _ when properties.Underline.Value == TextUnderlineValues.DashHeavy => CommonStyleType.UnderlineDashedHeavy,
                            _ when properties.Underline.Value == TextUnderlineValues.DashLongHeavy => CommonStyleType.UnderlineDashedHeavy,
                            _ when properties.Underline.Value == TextUnderlineValues.DotDashHeavy => CommonStyleType.UnderlineDashedHeavy,
                            _ when properties.Underline.Value == TextUnderlineValues.Dotted => CommonStyleType.UnderlineDotted,
                            _ when properties.Underline.Value == TextUnderlineValues.DotDotDash => CommonStyleType.UnderlineDotted,
                            _ when properties.Underline.Value == TextUnderlineValues.HeavyDotted => CommonStyleType.UnderlineDottedHeavy,
                            _ when properties.Underline.Value == TextUnderlineValues.DotDotDashHeavy => CommonStyleType.UnderlineDottedHeavy,
                            _ when properties.Underline.Value == TextUnderlineValues.Wavy => CommonStyleType.UnderlineWavy,
                            _ when properties.Underline.Value == TextUnderlineValues.WavyDouble => CommonStyleType.UnderlineWavyHeavy,
                            _ when properties.Underline.Value == TextUnderlineValues.WavyHeavy => CommonStyleType.UnderlineWavyHeavy,
                            _ => CommonStyleType.UnderlineHeavy,
                        }), x),
                    });
                }

                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.TextDecorationExact, "none"), context, configuration));
            }

            if (properties.Spacing?.Value is not null)
            {
                // Letter spacing uses the same hundredths-of-a-point scaling as the font size; for
                // example, 100 becomes 100 * 4 / 3 / 100 = 1.333….
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.TextLetterSpacingNumeric, Common.Format(properties.Spacing.Value * (4d / 3d / 100d), configuration)), context, configuration));
            }

            if (properties.Capital?.Value is not null)
            {
                // All maps to "uppercase" and Small to "lowercase"; any other caps value clears
                // the transform with "none".
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.TextTransformExact, properties.Capital.Value switch
                {
                    _ when properties.Capital.Value == TextCapsValues.All => "uppercase",
                    _ when properties.Capital.Value == TextCapsValues.Small => "lowercase",
                    _ => "none",
                }), context, configuration));
            }
        }

        // Only direct children are examined, and each matched kind ends with continue. When the
        // element is a TextCharacterPropertiesType, these child styles are applied after its
        // attribute styles.
        foreach (var p in value.Elements())
        {
            // Apply groupings if Color element exists.
            if (p is OX::Color color)
            {
                // The colour string comes from XlsxColorConverter and is set as the foreground.
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.ForegroundExact, configuration.ConverterComposition.XlsxColorConverter.Convert(color, context, configuration)), context, configuration));
                continue;
            }

            // Apply groupings if FontSize element exists.
            if (p is OX::FontSize fontSize)
            {
                // A FontSize child without a Val adds nothing.
                if (fontSize.Val?.Value is null)
                {
                    continue;
                }

                // Spreadsheet sz is already in points, so only the 4/3 factor is applied; for
                // example, 11 becomes 14.666….
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.TextSizeNumeric, Common.Format(fontSize.Val.Value * (4d / 3d), configuration)), context, configuration));
                continue;
            }

            // Apply groupings if RunFont element exists.
            if (p is OX::RunFont runFont)
            {
                if (runFont.Val?.Value is null)
                {
                    continue;
                }

                // Font names are HTML-encoded before being passed to the stylizer as the family
                // text.
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.TextFamilyTextual, WebUtility.HtmlEncode(runFont.Val.Value)), context, configuration));
                continue;
            }

            // Apply groupings if FontName element exists.
            if (p is OX::FontName fontName)
            {
                if (fontName.Val?.Value is null)
                {
                    continue;
                }

                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.TextFamilyTextual, WebUtility.HtmlEncode(fontName.Val.Value)), context, configuration));
                continue;
            }

            // Apply groupings if Bold element exists.
            if (p is OX::Bold bold)
            {
                // A Bold element with no Val counts as true, so a bare <b/> gives bold and only an
                // explicit false gives normal weight.
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, (bold.Val?.Value ?? true) ? HtmlStyleType.TextWeightBold : HtmlStyleType.TextWeightNormal), context, configuration));
                continue;
            }

            // Apply groupings if Italic element exists.
            if (p is OX::Italic italic)
            {
                // Italic follows the same rule as Bold: absent Val means italic.
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, (italic.Val?.Value ?? true) ? HtmlStyleType.TextStyleItalic : HtmlStyleType.TextStyleNormal), context, configuration));
                continue;
            }

            // Apply groupings if Strike element exists.
            if (p is OX::Strike strike)
            {
                // An absent Val counts as a strike; an explicit false adds no keyword but still
                // resets the decoration to "none" below.
                if (strike.Val?.Value ?? true)
                {
                    textDecorationExactParameters.Add("line-through");
                }

                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.TextDecorationExact, "none"), context, configuration));
                continue;
            }

            // Apply groupings if Underline element exists.
            if (p is OX::Underline underline)
            {
                // Only Double becomes a span. When Val is absent, the comparison with None is
                // still unequal, so a bare <u/> adds a plain "underline"; any other non-None value
                // also gives a plain underline.
                if (underline.Val?.Value == OX::UnderlineValues.Double)
                {
                    result.Formatters.Add(x => new()
                    {
                        new HtmlElement(HtmlElementType.Paired, "span", GetCommonStyleSet(context, configuration, CommonStyleType.UnderlineDouble), x),
                    });
                }
                else if (underline.Val?.Value != OX::UnderlineValues.None)
                {
                    textDecorationExactParameters.Add("underline");
                }

                // As with Strike, this reset is applied for every Underline child, including None.
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.TextDecorationExact, "none"), context, configuration));
                continue;
            }

            // Apply groupings if VerticalAlignment element exists.
            if (p is OX::VerticalTextAlignment verticalTextAlignment)
            {
                // A vertical alignment element without a Val adds nothing.
                if (verticalTextAlignment.Val?.Value is null)
                {
                    continue;
                }

                // Superscript and Subscript map to their own alignment styles; every other value
                // falls back to baseline.
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, verticalTextAlignment.Val.Value switch
                {
                    _ when verticalTextAlignment.Val.Value == OX::VerticalAlignmentRunValues.Superscript => HtmlStyleType.AlignmentVerticalSuperscript,
                    _ when verticalTextAlignment.Val.Value == OX::VerticalAlignmentRunValues.Subscript => HtmlStyleType.AlignmentVerticalSubscript,
                    _ => HtmlStyleType.AlignmentVerticalBaseline,
                }), context, configuration));
                continue;
            }

            // Apply groupings if Extend element exists.
            if (p is OX::Extend extend)
            {
                // An absent Val counts as extended, matching the boolean rule used for Bold.
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, (extend.Val?.Value ?? true) ? HtmlStyleType.TextWidthExtended : HtmlStyleType.TextWidthNormal), context, configuration));
                continue;
            }

            // Apply groupings if Condense element exists.
            if (p is OX::Condense condense)
            {
                // Condense uses the same absent-means-true rule and maps false to normal width.
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, (condense.Val?.Value ?? true) ? HtmlStyleType.TextWidthCondensed : HtmlStyleType.TextWidthNormal), context, configuration));
                continue;
            }

            // Apply groupings if NoFill element exists.
            if (p is NoFill)
            {
                // A DrawingML NoFill on the text clears the foreground.
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.ForegroundNone), context, configuration));
                continue;
            }

            // Apply groupings if SolidFill element exists.
            if (p is SolidFill solidFill)
            {
                // A SolidFill is converted to a colour the same way as a spreadsheet Color child
                // and becomes the foreground.
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.ForegroundExact, configuration.ConverterComposition.XlsxColorConverter.Convert(solidFill, context, configuration)), context, configuration));
                continue;
            }

            // Apply groupings if TextFontType element exists.
            if (p is TextFontType textFontType)
            {
                // A typeface child without a Typeface value adds nothing. When several typeface
                // children are present, each one is applied in document order.
                if (textFontType.Typeface?.Value is null)
                {
                    continue;
                }

                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.TextFamilyTextual, WebUtility.HtmlEncode(textFontType.Typeface.Value)), context, configuration));
                continue;
            }

            // Apply groupings if Highlight element exists.
            if (p is Highlight highlight)
            {
                // A highlight colour is applied as the background, not the foreground.
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.BackgroundExact, configuration.ConverterComposition.XlsxColorConverter.Convert(highlight, context, configuration)), context, configuration));
                continue;
            }

            // Apply groupings if RightToLeft element exists.
            if (p is RightToLeft rightToLeft)
            {
                // An absent Val counts as right-to-left.
                result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.DirectionExact, (rightToLeft.Val?.Value ?? true) ? "rtl" : "ltr"), context, configuration));
                continue;
            }
        }

        // When nothing was collected, no joined value is applied, and any "none" reset from a
        // strike or underline child is all that remains.
        if (textDecorationExactParameters.Any())
        {
            // The keywords are joined with single spaces in the order they were found, attribute
            // branch first and then children.
            result.Styles.Apply(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.TextDecorationExact, string.Join(' ', textDecorationExactParameters)), context, configuration));
        }

        return result;
    }

    /// <summary>
    /// Common text decoration styles applied through wrapping spans.
    /// </summary>
    internal enum CommonStyleType
    {
        StrikethroughDouble,
        UnderlineHeavy,
        UnderlineDouble,
        UnderlineDashed,
        UnderlineDashedHeavy,
        UnderlineDotted,
        UnderlineDottedHeavy,
        UnderlineWavy,
        UnderlineWavyHeavy,
    }

    /// <summary>
    /// Builds the style attribute for a wrapping span on first use and caches it. The key combines
    /// the CommonStyles category with the style kind, so each kind is converted by the stylizer at
    /// most once per context cache.
    /// </summary>
    private HtmlAttributes GetCommonStyleSet(ConverterContext context, ConverterConfiguration configuration, CommonStyleType type)
    {
        object key = (Common.CacheCategory.CommonStyles, type);
        // Any cached value that is not an HtmlAttributes, including a missing entry, leads to a
        // rebuild and overwrite.
        if (Common.Get(context.Cache, key) is not HtmlAttributes styleSet)
        {
            styleSet = new HtmlAttributes()
            {
                ["style"] = new HtmlStyles(configuration.ConverterComposition.HtmlStylizer.Convert(new(null, HtmlStyleType.TextDecorationExact, type switch
                {
                    CommonStyleType.StrikethroughDouble => "line-through double",
                    CommonStyleType.UnderlineDouble => "underline double",
                    CommonStyleType.UnderlineHeavy => "underline 4px",
                    CommonStyleType.UnderlineDashed => "underline dashed",
                    CommonStyleType.UnderlineDashedHeavy => "underline dashed 4px",
                    CommonStyleType.UnderlineDotted => "underline dotted",
                    CommonStyleType.UnderlineDottedHeavy => "underline dotted 4px",
                    CommonStyleType.UnderlineWavy => "underline wavy",
                    CommonStyleType.UnderlineWavyHeavy => "underline wavy 4px",
                    _ => "none",
                }), context, configuration)),
            };
            // Stores the built attributes under the same key so later spans in this context reuse
            // them.
            context.Cache[key] = styleSet;
        }

        return styleSet;
    }
}
