/*
 * Boolean setting whose value can be read or observed as a stream.
 */
using System;

namespace DORSANEX.Core.Settings.Model;

public interface IBooleanSetting: ISetting
{
  bool Value { get; }
  
  IObservable<bool> AsObservable();
}
