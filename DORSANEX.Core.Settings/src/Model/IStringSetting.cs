/*
 * String setting whose value can be read or observed as a stream.
 */
using System;

namespace DORSANEX.Core.Settings.Model;

public interface IStringSetting : ISetting
{
  string Value { get; }
  
  IObservable<string> AsObservable();
}
