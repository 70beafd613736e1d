namespace XlsxToHtmlConverter.Base.Specification.Html;

/// <summary>
/// A CSS declaration to create: its type and parameter.
/// </summary>
public record HtmlStyleDefinition(object? Source, HtmlStyleType Type, string Parameter = "");
