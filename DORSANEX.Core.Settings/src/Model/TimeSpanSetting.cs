/*
 * TimeSpan model setting. Spans are equal when their tick counts match, so 60 seconds and one
 * minute count as unchanged and raise no notification. AsObservable replays the current span, then
 * each change.
 */
using DORSANEX.Core.Settings.Entity;
using System;
using System.Reactive.Linq;

namespace DORSANEX.Core.Settings.Model
{
	public class TimeSpanSetting : Setting<TimeSpan>, ITimeSpanSetting
	{
		public IObservable<TimeSpan> AsObservable()
		{
			return BaseObservable().OfType<TimeSpan>();
		}

		public TimeSpanSetting(long id, Guid sid, Func<string> getName, Func<string> getDescription, TimeSpan value, TimeSpan defaultValue, IBooleanSetting dependsOn = null) : base(id, sid, getName, getDescription, defaultValue, dependsOn)
		{
			Value = value;
		}

    protected override bool ValueUnchanged(TimeSpan oldValue, TimeSpan newValue)
    {
      return oldValue == newValue;
    }
  }
}
