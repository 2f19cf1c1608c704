/*
 * Assigns a validation rule to any setting and returns it for chaining.
 */
namespace DORSANEX.Core.Settings.Model
{
  	public static class SettingExtensions
		{
			public static T WithValidation<T>(this T t, ISettingValidation validation) where T : ISetting
			{
				t.Validation = validation;
				return t;
			}
		}
}
