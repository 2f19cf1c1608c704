// Stand-in for AutoMapper.Extensions.EnumMapping's ConvertUsingEnumMapping: an enum-to-enum map that
// converts by member name (the callers' default, MapByName()) or, with MapByName(false), by the
// member's number; a ReverseMap() chained after it converts the other way with the same setting.
// Written from its callers in DORSANEX.Interface.Mqtt.Contracts and DORSANEX.Interface.Kafka; the conversion itself is an AutoMapper type converter.
using System.Reflection;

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
    return ReversibleExpression<TSource, TDestination>.Create(mappingExpression, configuration.ByName);
  }

  /// <summary>
  /// Hands every call on to the map's expression, except ReverseMap, whose reverse map gets the
  /// converter of the other direction.
  /// </summary>
  public class ReversibleExpression<TSource, TDestination> : DispatchProxy
    where TSource : struct, Enum
    where TDestination : struct, Enum
  {
    private IMappingExpression<TSource, TDestination> inner;
    private bool byName;

    internal static IMappingExpression<TSource, TDestination> Create(IMappingExpression<TSource, TDestination> inner, bool byName)
    {
      var proxy = Create<IMappingExpression<TSource, TDestination>, ReversibleExpression<TSource, TDestination>>();
      var reversible = (ReversibleExpression<TSource, TDestination>) (object) proxy;
      reversible.inner = inner;
      reversible.byName = byName;
      return proxy;
    }

    protected override object Invoke(MethodInfo targetMethod, object[] args)
    {
      if (targetMethod.Name == nameof(IMappingExpression<TSource, TDestination>.ReverseMap)) {
        var reverse = inner.ReverseMap();
        reverse.ConvertUsing(new EnumConverter<TDestination, TSource>(byName));
        return reverse;
      }
      var result = targetMethod.Invoke(inner, args);
      return ReferenceEquals(result, inner) ? this : result;
    }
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
