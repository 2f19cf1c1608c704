/*
 * Chooses a field value from an item-specific source and a common source, with the item winning
 * whenever it holds a usable value. False means neither does, and callers then leave the field
 * alone. Usable means non-empty for strings and arrays, non-null and nonzero for numbers, and
 * merely non-null for FileFormat.
 */
using System.Linq;

using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	internal static class SaveServiceExtensions
	{
		#region Extension methods
		public static bool HasValue(string commonField, string itemField,
			out string value)
		{
			// Example: common "Milling" with an empty item gives "Milling", while an item value of
			// "Turning" wins over the common one.
			if (string.IsNullOrEmpty(commonField) &&
				string.IsNullOrEmpty(itemField))
			{
				value = default;
				return false;
			}

			value = string.IsNullOrEmpty(itemField)
				? commonField
				: itemField;

			return true;
		}

		public static bool HasValue(long? commonField, long? itemField,
			out long value)
		{
			value = default;
			// Zero counts as missing: common 5 with item 0 gives 5, and null or 0 on both sides
			// gives false with value 0.
			if (!commonField.HasValue || commonField.Value == default)
			{
				if (!itemField.HasValue || itemField.Value == default)
				{
					return false;
				}
			}

			if (itemField.HasValue && itemField.Value != default)
			{
				value = itemField.Value;
			}
			else if (commonField.HasValue && commonField.Value != default)
			{
				value = commonField.Value;
			}
			else
			{
				return false;
			}

			return true;
		}

		public static bool HasValue(int? commonField, int? itemField,
			out int value)
		{
			value = default;
			if (!commonField.HasValue || commonField.Value == default)
			{
				if (!itemField.HasValue || itemField.Value == default)
				{
					return false;
				}
			}

			if (itemField.HasValue && itemField.Value != default)
			{
				value = itemField.Value;
			}
			else if (commonField.HasValue && commonField.Value != default)
			{
				value = commonField.Value;
			}
			else
			{
				return false;
			}

			return true;
		}

		public static bool HasValue(long[] commonField, long[] itemField,
			out long[] value)
		{
			// The chosen array itself is returned, not a copy; common [1, 2] with item [] gives
			// [1, 2].
			if ((commonField == null || !commonField.Any()) &&
				(itemField == null || !itemField.Any()))
			{
				value = null;
				return false;
			}

			value = itemField == null || !itemField.Any()
				? commonField
				: itemField;
			return true;
		}

		/// <summary>
		/// The item format wins whenever it has a value, even PlainText; PlainText is returned only as
		/// the false result.
		/// </summary>
		public static bool HasValue(FileFormat? commonField, FileFormat? itemField, out FileFormat value)
		{
			if (!commonField.HasValue && !itemField.HasValue)
			{
				value = FileFormat.PlainText;
				return false;
			}

			// commonField.Value is reached only when itemField is null, and the check above
			// guarantees commonField has a value in that case.
			value = itemField ?? commonField.Value;
			return true;
		}
		#endregion
	}
}
