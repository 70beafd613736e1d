namespace XlsxToHtmlConverter.Base.Specification.Html;

using System.Collections.Generic;

/// <summary>
/// CSS declarations, from property to value.
/// </summary>
public class HtmlStyles : Dictionary<string, string>
{
    /// <summary>
    /// Null gives an empty set. A property repeated in the input keeps its last value.
    /// </summary>
    public HtmlStyles(IEnumerable<KeyValuePair<string, string>>? styles = null)
    {
        Apply(styles ?? []);
    }

    /// <summary>
    /// Sets each declaration, replacing an earlier value of the same property.
    /// </summary>
    public void Apply(IEnumerable<KeyValuePair<string, string>> styles)
    {
        foreach (var style in styles)
        {
            // The indexer is used instead of Add, so a repeated property overwrites rather than
            // throws.
            this[style.Key] = style.Value;
        }
    }
}
