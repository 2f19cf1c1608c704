/*
 * Turns ORM validation failures into one exception message. For each failing entity it writes a
 * line with the entity's short type name, then one line per field error with the field name and
 * its message.
 */
using System.Collections.Generic;
using System.Text;
using System;
using Lanlafen.Orm.Validation;
using Lanlafen.Reflection;

namespace DORSANEX.Core.DO.Exceptions
{
	public class OrmValidationException : Exception
	{
		/// <summary>
		/// Keeps the ORM exception as the inner exception.
		/// </summary>
		public OrmValidationException(ValidationFailedException sourceException) : base(BuildMessage(sourceException.ValidationErrors), sourceException) { }

		public OrmValidationException(IList<EntityErrorInfo> errorsList) : base(BuildMessage(errorsList)) { }


		/// <summary>
		/// An empty list gives an empty message.
		/// </summary>
		private static string BuildMessage(IList<EntityErrorInfo> errorsList)
		{
			StringBuilder sb = new StringBuilder();
			
			foreach (EntityErrorInfo item in errorsList)
			{
				sb.AppendLine($"Entity {TypeHelper.GetShortName(item.Target.GetType())}: ");

				foreach (ValidationResult itemError in item.Errors)
				{
					sb.AppendLine($"field '{itemError.Field.Name}' - {itemError.ErrorMessage}; ");
				}
			}

			return sb.ToString();
		}
	}
}
