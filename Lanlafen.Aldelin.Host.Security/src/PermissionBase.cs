using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
	/// <summary>
	/// PID is unique across all permissions of every subtype, since they share this one hierarchy
	/// root.
	/// </summary>
	[HierarchyRoot(), Index("PID", Unique = true)]
	public abstract class PermissionBase : Entity, IIdContainer
	{
		[Field, Key()]
		public long Id
		{
			get
			{
				return this.GetFieldValue<long>("Id");
			}
			private set
			{
			}
		}

		/// <summary>
		/// PermissionId is unique string visible to programmer. 
		/// Permission with same PermissionId identifies same feature in all Pelnevio products
		/// </summary>
		[Field(Nullable = false, Length = 50)]
		public string PID
		{
			get
			{
				return this.GetFieldValue<string>("PID");
			}
			private set
			{
				this.SetFieldValue<string>("PID", value);
			}
		}

		/// <summary>
		/// Presentation name internal to current product. May be different on different products
		/// </summary>
		[Field()]
		public string Name
		{
			get
			{
				return this.GetFieldValue<string>("Name");
			}
			internal set
			{
				this.SetFieldValue<string>("Name", value);
			}
		}

		/// <summary>
		/// Removing a group is denied while it holds permissions; removing a permission only detaches
		/// it from its group's Permissions set.
		/// </summary>
		[Field(), Association(OnTargetRemove = OnRemoveAction.Deny, OnOwnerRemove = OnRemoveAction.Clear, PairTo = "Permissions")]
		public PermissionGroup Group
		{
			get
			{
				return this.GetFieldValue<PermissionGroup>("Group");
			}
			set
			{
				this.SetFieldValue<PermissionGroup>("Group", value);
			}
		}

		/// <summary>
		/// Only the presentation name can change after creation; PID and the value type stay fixed.
		/// </summary>
		public void Update(string name)
		{
#pragma warning disable CA1062
			this.Name = name;
		}

		/// <summary>
		/// Group is set last so the permission already has its PID and name when it joins the
		/// group's paired Permissions set.
		/// </summary>
		protected PermissionBase(string pid, string name, PermissionGroup group)
		{
			this.PID = pid;
			this.Name = name;
			this.Group = group;
		}
	}
}
