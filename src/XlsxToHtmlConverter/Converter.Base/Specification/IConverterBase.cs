namespace XlsxToHtmlConverter.Base.Specification;

/// <summary>
/// Converts a value into a result.
/// </summary>
public interface IConverterBase<TValue, TResult>
{
    /// <summary>
    /// Converts the value within the given context and configuration.
    /// </summary>
    public TResult Convert(TValue value, ConverterContext context, ConverterConfiguration configuration);
}
