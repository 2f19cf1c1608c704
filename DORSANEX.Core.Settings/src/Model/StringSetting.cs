/*
 * Text model setting. Equal strings by ordinal == raise no notification. Changes reach
 * AsObservable, which filters by type, so changing "a" to null notifies no subscriber.
 */
using DORSANEX.Core.Settings.Entity;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;

namespace DORSANEX.Core.Settings.Model
{
  public class StringSetting : Setting<string>, IStringSetting
  {
		public IObservable<string> AsObservable()
		{
			return BaseObservable().OfType<string>();
		}

		public StringSetting(long id, Guid sid, Func<string> getName, Func<string> getDescription, string value,string defaultValue, IBooleanSetting dependsOn = null) : 
		  base(id, sid, getName, getDescription, defaultValue, dependsOn)
		{
			Value = value;
		}

    protected override bool ValueUnchanged(string oldValue, string newValue)
    {
      return oldValue == newValue;
    }
  }
}
