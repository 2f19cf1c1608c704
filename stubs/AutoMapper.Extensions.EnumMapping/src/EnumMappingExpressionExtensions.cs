// Stand-in for AutoMapper.Extensions.EnumMapping's ConvertUsingEnumMapping: an enum-to-enum map that
// converts by member name (the callers' default, MapByName()) or, with MapByName(false), by the
// member's number. Written from its callers in 064 and 071; the conversion itself is an AutoMapper
// type converter.
namespace AutoMapper.Extensions.EnumMapping;

public interface IEnumConfigurationExpression<TSource, TDestination>
  where TSource : struct, Enum
  where TDestination : struct, Enum
{
  /// <summary>
  /// Match members by name (the default), or by number when <paramref name="byName"/> is false.
  /// </summary>
  IEnumConfigurationExpression<TSource, TDestination> MapByName(bool byName = true);
}

public static class EnumMappingExpressionExtensions
{
  public static IMappingExpression<TSource, TDestination> ConvertUsingEnumMapping<TSource, TDestination>(
    this IMappingExpression<TSource, TDestination> mappingExpression,
    Action<IEnumConfigurationExpression<TSource, TDestination>> options = null)
    where TSource : struct, Enum
    where TDestination : struct, Enum
  {
    ArgumentNullException.ThrowIfNull(mappingExpression);
    var configuration = new EnumConfiguration<TSource, TDestination>();
    options?.Invoke(configuration);
    mappingExpression.ConvertUsing(new EnumConverter<TSource, TDestination>(configuration.ByName));
    return mappingExpression;
  }

  private sealed class EnumConfiguration<TSource, TDestination> : IEnumConfigurationExpression<TSource, TDestination>
    where TSource : struct, Enum
    where TDestination : struct, Enum
  {
    public bool ByName { get; private set; } = true;

    public IEnumConfigurationExpression<TSource, TDestination> MapByName(bool byName = true)
    {
      ByName = byName;
      return this;
    }
  }

  private sealed class EnumConverter<TSource, TDestination>(bool byName) : ITypeConverter<TSource, TDestination>
    where TSource : struct, Enum
    where TDestination : struct, Enum
  {
    public TDestination Convert(TSource source, TDestination destination, ResolutionContext context)
    {
      if (!byName)
        return (TDestination) Enum.ToObject(typeof(TDestination), System.Convert.ToInt64(source));

      if (Enum.TryParse(source.ToString(), false, out TDestination result) && Enum.IsDefined(result))
        return result;
      throw new AutoMapperMappingException(
        $"{typeof(TDestination).Name} has no member named {source} of {typeof(TSource).Name}.");
    }
  }
}
