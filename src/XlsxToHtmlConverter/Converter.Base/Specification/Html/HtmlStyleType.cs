namespace XlsxToHtmlConverter.Base.Specification.Html;

/// <summary>
/// The kinds of CSS declarations: a Numeric one takes a number of pixels, an Exact one a value as it is, a Textual one a quoted text.
/// </summary>
public enum HtmlStyleType
{
    /// <summary>
    /// DefaultHtmlStylizer needs a case for every member. Without one, it throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    TextSizeNumeric,
    TextFamilyTextual,
    TextWeightBold,
    TextWeightNormal,
    TextStyleItalic,
    TextStyleNormal,
    TextWidthExtended,
    TextWidthCondensed,
    TextWidthNormal,
    TextDecorationExact,
    TextTransformExact,
    TextLetterSpacingNumeric,
    AlignmentVerticalSuperscript,
    AlignmentVerticalSubscript,
    AlignmentVerticalBaseline,
    ForegroundExact,
    ForegroundNone,
    BackgroundExact,
    DirectionExact,
}
