/*
 * Persistent group subject that is the root of its own entity hierarchy; its DisplayName reads and
 * writes Name instead of a separate stored field.
 */
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
	[HierarchyRoot()]
	public sealed partial class Group : Subject
	{
		public const string Everyone = @"846E24EE-C0C8-4A9A-AAF7-5E7C5F4C963C";

		public const string Anonymous = @"9962E7E0-C9D8-4F64-9C2F-1AF82581C8A5";

		public const string Administrators = @"D6F2293C-C297-4238-BBA6-65478427B9DE";

		public override string? DisplayName
		{
			get
			{
				return this.Name;
			}
			set
			{
				this.Name = value;
			}
		}
	}
}
