/*
 * Permission holding a nullable string Value, exposed through IPermissionValueProvider<string>,
 * plus an IsSecret flag.
 */
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
	public sealed class TextPermission : PermissionBase, IPermissionValueProvider<string>
	{
		[Field()]
		public string? Value
		{
			get
			{
				return this.GetFieldValue<string>("Value");
			}
			set
			{
				this.SetFieldValue<string>("Value", value);
			}
		}

		[Field()]
		public bool IsSecret
		{
			get
			{
				return this.GetFieldValue<bool>("IsSecret");
			}
			// Only this assembly can change IsSecret, and new instances keep the field's default.
			internal set
			{
				this.SetFieldValue<bool>("IsSecret", value);
			}
		}

		/// <summary>
		/// A null default is allowed and stored as it is.
		/// </summary>
		public TextPermission(string pid, string name, string? defaultValue, PermissionGroup group) : 
				base(pid, name, group)
		{
			this.Value = defaultValue;
		}
	}
}
