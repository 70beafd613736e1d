namespace XlsxToHtmlConverter.Base.Specification;

/// <summary>
/// The settings of a conversion.
/// </summary>
public class ConverterConfiguration
{
    /// <summary>
    /// The converters to use.
    /// </summary>
    public ConverterComposition ConverterComposition { get; set; } = new();

    /// <summary>
    /// The number of fractional digits that numbers are rounded to.
    /// </summary>
    public int RoundingDigits { get; set; } = 2;
}
