/*
 * Enum-typed model setting. Unlike the other kinds, it converts incoming values by parsing their
 * text, so both member names and numbers are accepted.
 */
using System;
using System.Reactive.Linq;

namespace DORSANEX.Core.Settings.Model
{
	public class EnumSetting<T> : Setting<T>, IEnumSetting<T> where T : Enum
	{
		public IObservable<T> AsObservable()
		{
			return BaseObservable().OfType<T>();
		}

		protected override bool ValueUnchanged(T oldValue, T newValue)
		{
			return newValue.Equals(oldValue);
		}

		internal override void SetValue(object value)
		{
			// An unknown name throws ArgumentException, and a null value throws before parsing
			// starts.
			this.Value = (T)System.Enum.Parse(typeof(T), value.ToString());
		}

		public EnumSetting(long id, Guid sid, Func<string> nameExtractor, Func<string> getDescription, T value,T defaultValue, IBooleanSetting dependsOn = null) : base(id, sid, nameExtractor, getDescription, defaultValue, dependsOn)
		{
			Value = value;
		}
	}
}
