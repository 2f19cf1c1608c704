using AutoMapper;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Basic funcitonality for mappers
/// </summary>
public interface IMapperBase
{
  /// <summary>
  /// Gets IConfigurationProvider for underlying IMapper
  /// </summary>
  public IConfigurationProvider GetMapConfiguration();

  /// <summary>
  /// Returns true, if underlying IMapper can map from <paramref name="sourceType"/> to <paramref name="destinationType"/>
  /// </summary>
  /// <param name="sourceType"></param>
  /// <param name="destinationType"></param>
  bool CanMap(Type sourceType, Type destinationType);

  /// <summary>
  /// Maps <paramref name="source"/> type to <typeparamref name="TResult"/>.
  /// </summary>
  /// <typeparam name="T">Type of source</typeparam>
  /// <typeparam name="TResult">Type of target</typeparam>
  /// <param name="source">Instance of source</param>
  TResult Map<T, TResult>(T source);
}
