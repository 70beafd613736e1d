namespace XlsxToHtmlConverter.Base.Specification;

using DocumentFormat.OpenXml.Drawing;

using System.Collections.Generic;

/// <summary>
/// The state shared by the converters during one conversion.
/// </summary>
public class ConverterContext
{
    /// <summary>
    /// Values computed once and reused.
    /// </summary>
    public Dictionary<object, object> Cache { get; } = new();

    /// <summary>
    /// The workbook's theme, for theme colours.
    /// </summary>
    public Theme? Theme { get; set; }
}
