namespace XlsxToHtmlConverter.Base.Specification.Html;

/// <summary>
/// The kinds of HTML elements.
/// </summary>
public enum HtmlElementType
{
    Paired,
}
