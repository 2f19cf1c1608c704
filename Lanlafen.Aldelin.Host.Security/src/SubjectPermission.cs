/*
 * Permission that is granted to subjects through a many-to-many link, plus a set of fixed string
 * constants. It keeps no value of its own beyond the PID, name and group that PermissionBase
 * stores.
 */
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
	public sealed class SubjectPermission : PermissionBase
	{
		/// <summary>
		/// This constant mixes lower and upper case, and C# string == compares ordinally, so it
		/// matches only its exact casing.
		/// </summary>
		public const string GrantRevoke = @"c687562E-c743-425f-8168-5bb0945af4b3";

		public const string Inheritance = @"3FC17031-080C-4540-BD71-23528555F466";

		public const string CreateUser = @"E2F68667-C2B8-4170-B21D-0D235B22D9E4";

		public const string EditUser = @"0649E601-2AB2-44F9-A325-B5677C13852A";

		public const string DropUser = @"EAA8C80E-DA8C-4B71-81F3-529BC6C72C41";

		public const string CreateGroup = @"E545AD2B-9135-43CA-954C-DC0D9EF717E1";

		public const string EditGroup = @"B48AC90E-109F-4743-A0D7-284669403F27";

		public const string DropGroup = @"40DA7159-C048-4BDA-8311-C16808D94EE2";

		public const string ViewSecurity = @"0734AC4E-345B-47E8-AA3E-F073149F629B";

		public const string SetUserPassword = @"56BBA7ED-7840-457F-A959-220AF1F1FF6A";

		public const string DefaultGroupsFroNewUser = @"31BFC457-E8EB-4E4C-9133-B62AC973E215";

		/// <summary>
		/// Subjects pairs with Subject.Permissions; removing either side removes the links between
		/// them, not the other side.
		/// </summary>
		[Field(), Association(OnTargetRemove = OnRemoveAction.Clear, OnOwnerRemove = OnRemoveAction.Clear, PairTo = "Permissions")]
		public EntitySet<Subject> Subjects
		{
			get
			{
				return this.GetFieldValue<EntitySet<Subject>>("Subjects");
			}
			private set
			{
				this.SetFieldValue<EntitySet<Subject>>("Subjects", value);
			}
		}

		/// <summary>
		/// Only code in this assembly can create these permissions, and all of the state goes to
		/// the base constructor.
		/// </summary>
		internal SubjectPermission(string pid, string name, PermissionGroup group) : base(pid, name, group)
		{
		}
	}
}
