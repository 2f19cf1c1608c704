/*
 * Holds a settings entry's label string, readable through a public getter and writable only inside
 * the class through a private setter.
 */
using System.Runtime.CompilerServices;

namespace App.Settings
{
	public class SettingItem : App.Common.SettingItemBase
	{
		private string label;

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public string GetLabel()
		{
			return label;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		private void SetLabel(string e)
		{
			label = e;
		}
	}
}
