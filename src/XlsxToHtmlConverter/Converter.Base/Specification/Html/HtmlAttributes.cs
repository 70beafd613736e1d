namespace XlsxToHtmlConverter.Base.Specification.Html;

using System.Collections.Generic;

/// <summary>
/// The attributes of an HTML element, from name to value.
/// </summary>
public class HtmlAttributes : Dictionary<string, object>
{
}
