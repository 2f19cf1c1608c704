/*
 * Enum setting whose value can be read or observed as a stream.
 */
using System;

namespace DORSANEX.Core.Settings.Model;

public interface IEnumSetting<out T> : ISetting where T : Enum
{
  T Value { get; }
  
  IObservable<T> AsObservable();
}
