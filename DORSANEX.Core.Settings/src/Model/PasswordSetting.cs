/*
 * Password model setting compared by ordinal string equality. A null value is stored and compared
 * like any other, but OfType drops it, so AsObservable subscribers never receive null.
 */
using DORSANEX.Core.Settings.Entity;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace DORSANEX.Core.Settings.Model
{
  public class PasswordSetting : Setting<string>, IPasswordSetting
  {

		public PasswordSetting(long id, Guid sid, Func<string> getName,  Func<string> getDescription,  string value,  string defaultValue, IBooleanSetting dependsOn = null) : base(id, sid, getName, getDescription, defaultValue, dependsOn)
		{
			Value = value;
		}

		public IObservable<string> AsObservable()
		{
			return BaseObservable().OfType<string>();
		}

		protected override bool ValueUnchanged(string oldValue, string newValue)
		{
			return oldValue == newValue;
		}
	}
}
