/*
 * Boolean model setting. The constructor assigns the stored value after the base has set the
 * default, so observers are notified only when the two differ. AsObservable replays the current
 * flag to each new subscriber, then every change.
 */
using DORSANEX.Core.Settings.Entity;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;

namespace DORSANEX.Core.Settings.Model
{
  public class BooleanSetting : Setting<bool>, IBooleanSetting
	{
		public IObservable<bool> AsObservable()
		{
			return BaseObservable().OfType<bool>();
		}
		
		public BooleanSetting(long id, Guid sid, Func<string> getName,  Func<string> getDescription, bool value,bool defaultValue, IBooleanSetting dependsOn = null) : 
		  base(id, sid, getName, getDescription, defaultValue, dependsOn)
		{
			Value = value;
		}

		protected override bool ValueUnchanged(bool oldValue, bool newValue)
		{
			return oldValue == newValue;
		}
	}
}
