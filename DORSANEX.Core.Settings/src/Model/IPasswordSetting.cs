/*
 * Password setting whose string value can be read or observed as a stream.
 */
using System;

namespace DORSANEX.Core.Settings.Model;

public interface IPasswordSetting : ISetting
{
  string Value { get; }
  
  IObservable<string> AsObservable();
}
