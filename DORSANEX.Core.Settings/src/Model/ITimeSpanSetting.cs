/*
 * TimeSpan setting whose value can be read or observed as a stream.
 */
using System;

namespace DORSANEX.Core.Settings.Model;

public interface ITimeSpanSetting : ISetting
{
  TimeSpan Value { get; }
  
  IObservable<TimeSpan> AsObservable();
}
