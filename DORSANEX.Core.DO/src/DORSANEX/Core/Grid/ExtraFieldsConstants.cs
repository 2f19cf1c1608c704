/*
 * String constants for extra fields: a name prefix and a part name.
 */
namespace DORSANEX.Core.Grid
{
	public static class ExtraFieldsConstants
	{
		public const string ExtraFieldPrefix = "AF_";
		public const string ExtraFieldPartName = "ExtraFields";
	}
}
