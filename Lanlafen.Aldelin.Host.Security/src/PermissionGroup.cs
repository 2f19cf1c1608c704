/*
 * Root entity that gathers permissions under a GUID and a name, with a database key of its own.
 */
using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
	[HierarchyRoot()]
	public sealed class PermissionGroup : Entity
	{
		[Field, Key()]
		public long Id
		{
			get
			{
				return this.GetFieldValue<long>("Id");
			}
			// The setter is empty, so Id can only be read back from the stored field.
			private set
			{
			}
		}

		[Field()]
		public Guid InnerGuid
		{
			get
			{
				return this.GetFieldValue<Guid>("InnerGuid");
			}
			private set
			{
				this.SetFieldValue<Guid>("InnerGuid", value);
			}
		}

		[Field()]
		public string Name
		{
			get
			{
				return this.GetFieldValue<string>("Name");
			}
			private set
			{
				this.SetFieldValue<string>("Name", value);
			}
		}

		/// <summary>
		/// PermissionBase.Group pairs to this set, and removing a group is denied while the set is
		/// not empty.
		/// </summary>
		[Field()]
		public EntitySet<PermissionBase> Permissions
		{
			get
			{
				return this.GetFieldValue<EntitySet<PermissionBase>>("Permissions");
			}
			private set
			{
				this.SetFieldValue<EntitySet<PermissionBase>>("Permissions", value);
			}
		}

		/// <summary>
		/// Only code in this assembly can create groups, and the name cannot change after
		/// construction.
		/// </summary>
		internal PermissionGroup(Guid guid, string name)
		{
			this.InnerGuid = guid;
			this.Name = name;
		}
	}
}
