/*
 * Permission holding a long Value, exposed through IPermissionValueProvider<long>; the constructor
 * stores the default after the base sets PID, name and group.
 */
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
	public sealed class NumericPermission : PermissionBase, IPermissionValueProvider<long>
	{
		[Field()]
		public long Value
		{
			get
			{
				return this.GetFieldValue<long>("Value");
			}
			set
			{
				this.SetFieldValue<long>("Value", value);
			}
		}

		public NumericPermission(string pid, string name, long defaultValue, PermissionGroup group) : 
				base(pid, name, group)
		{
			this.Value = defaultValue;
		}
	}
}
