/*
 * Long-valued setting that can be read or observed as a stream.
 */
using System;

namespace DORSANEX.Core.Settings.Model;

public interface INumberSetting : ISetting
{
  long Value { get; }
  
  IObservable<long> AsObservable();
}
