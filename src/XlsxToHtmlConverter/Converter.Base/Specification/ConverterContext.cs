namespace XlsxToHtmlConverter.Base.Specification;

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
}
