namespace XlsxToHtmlConverter.Base.Specification.Xlsx;

using System;
using System.Collections.Generic;

using XlsxToHtmlConverter.Base.Specification.Html;

/// <summary>
/// The styles of an element, and the formatters that wrap its children.
/// </summary>
public class XlsxStylesLayer(HtmlStyles? styles)
{
    /// <summary>
    /// The CSS declarations.
    /// </summary>
    public HtmlStyles Styles { get; } = styles ?? new();

    /// <summary>
    /// Functions that take the children and return new children.
    /// </summary>
    public List<Func<List<object>, List<object>>> Formatters { get; } = new();
}
