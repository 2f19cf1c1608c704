/*
 * String tokens for the grid's comparison operators: six symbolic comparisons and four lowercase
 * text-match keywords, such as "startswith" and "notcontains".
 */
namespace DORSANEX.Core.Grid
{
	public static class Operator
	{
		public const string Equals = "=";

		public const string NotEquals = "<>";

		public const string Greater = ">";

		public const string Less = "<";

		public const string GreaterOrEqual = ">=";

		public const string LessOrEqual = "<=";

		public const string StartsWith = "startswith";

		public const string EndsWith = "endswith";

		public const string Contains = "contains";

		public const string NotContains = "notcontains";
	}
}
