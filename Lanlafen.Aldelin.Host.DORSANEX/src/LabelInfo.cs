/*
 * Plain text-and-value pair with settable properties and no logic.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class LabelInfo
	{
		public string Text { get; set; }

		public string Value { get; set; }
	}
}
