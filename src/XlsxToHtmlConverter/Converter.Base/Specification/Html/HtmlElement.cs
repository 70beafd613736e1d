namespace XlsxToHtmlConverter.Base.Specification.Html;

using System.Collections.Generic;

/// <summary>
/// An HTML element with its attributes and children.
/// </summary>
public record HtmlElement(HtmlElementType Type, string Tag, HtmlAttributes Attributes, List<object> Children);
