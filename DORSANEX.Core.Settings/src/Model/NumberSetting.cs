/*
 * Long-valued model setting compared with ==, so reassigning the same number, such as 30, raises
 * no notification. AsObservable yields the current number to each new subscriber, then every later
 * change.
 */
using DORSANEX.Core.Settings.Entity;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace DORSANEX.Core.Settings.Model
{
	public class NumberSetting : Setting<long>, INumberSetting
	{
		public IObservable<long> AsObservable()
		{
			return BaseObservable().OfType<long>();
		}

		public NumberSetting(long id, Guid sid, Func<string> getName, Func<string> getDescription, long value,long defaultValue, IBooleanSetting dependsOn = null) : 
		  base(id, sid, getName, getDescription, defaultValue, dependsOn)
		{
			Value = value;
		}

    protected override bool ValueUnchanged(long oldValue, long newValue)
    {
      return oldValue == newValue;
    }
  }
}
