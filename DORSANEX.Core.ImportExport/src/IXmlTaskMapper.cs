using System;
using System.Collections.Generic;

namespace DORSANEX.Core.ImportExport;

/// <summary>
/// Provides tasks mapping from inner objects into exchange format.
/// </summary>
public interface IXmlTaskMapper
{
  /// <summary>
  /// Determines if mapping between specified types exists.
  /// </summary>
  /// <param name="sourceType">Source type.</param>
  /// <param name="destinationType">Destination type.</param>
  /// <returns>True is mapping between types exists, false otherwise.</returns>
  bool CanMap(Type sourceType, Type destinationType);

  /// <summary>
  /// Maps object to result.
  /// </summary>
  /// <typeparam name="TResult">Type of result.</typeparam>
  /// <param name="result">Result to map.</param>
  /// <returns>Mapped object.</returns>
  TResult Map<TResult>(object result)
    where TResult : XmlTaskResultBase;

  /// <summary>
  /// Maps object to result.
  /// </summary>
  /// <typeparam name="T">Type of object from which mapping should be made.</typeparam>
  /// <param name="value">Object from which mapping should be made.</param>
  /// <returns>Mapped object.</returns>
  TResult Map<T, TResult>(T value)
    where TResult : XmlTaskResultBase;

  /// <summary>
  /// Maps object to result.
  /// </summary>
  /// <param name="type">Type of object from which mapping should be made.</param>
  /// <typeparam name="TResult">Type of result.</typeparam>
  /// <param name="value">Object from which mapping should be made.</param>
  /// <returns>Mapped object.</returns>
  TResult Map<TResult>(Type type, object value)
    where TResult : XmlTaskResultBase;

  /// <summary>
  /// Maps an input to a single exchange object.
  /// </summary>
  object Map(object inputObject);

  /// <summary>
  /// Maps an input to several exchange objects.
  /// </summary>
  IEnumerable<object> MapAll(object inputObject);
}
