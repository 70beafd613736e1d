namespace XlsxToHtmlConverter.Base.Implementation;

using System;
using System.Collections.Generic;
using System.Globalization;

using XlsxToHtmlConverter.Base.Specification;

/// <summary>
/// Helpers shared by the default converters.
/// </summary>
internal static class DefaultXlsxCommon
{
    /// <summary>
    /// The categories of cached values.
    /// </summary>
    internal enum CacheCategory
    {
        CommonStyles,
    }

    /// <summary>
    /// Gets the cached value of the key, or null.
    /// </summary>
    public static object? Get(Dictionary<object, object> cache, object key)
    {
        // A missing key gives null instead of throwing.
        return cache.TryGetValue(key, out var value) ? value : null;
    }

    /// <summary>
    /// Formats the number in the invariant culture, rounded to the configured digits.
    /// </summary>
    public static string Format(double value, ConverterConfiguration configuration)
    {
        // Rounding happens before formatting, and the invariant culture always writes a dot:
        // 14.666… with 2 digits gives "14.67".
        return Math.Round(value, configuration.RoundingDigits).ToString(CultureInfo.InvariantCulture);
    }
}
