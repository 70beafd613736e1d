namespace XlsxToHtmlConverter.Base.Specification;

using DocumentFormat.OpenXml;

using System.Collections.Generic;

using XlsxToHtmlConverter.Base.Implementation;
using XlsxToHtmlConverter.Base.Specification.Html;

/// <summary>
/// The converters that a conversion is composed of.
/// </summary>
public class ConverterComposition
{
    /// <summary>
    /// Turns a style definition into CSS declarations.
    /// </summary>
    public IConverterBase<HtmlStyleDefinition, IEnumerable<KeyValuePair<string, string>>> HtmlStylizer { get; set; } = new DefaultHtmlStylizer();

    /// <summary>
    /// Turns a colour element into a CSS colour.
    /// </summary>
    public IConverterBase<OpenXmlElement, string> XlsxColorConverter { get; set; } = new DefaultXlsxColorConverter();
}
