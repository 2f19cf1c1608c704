/*
 * Abstract root for users and groups, keyed by a database Id and identified by an SID string that
 * is unique and not nullable. Each subject keeps its groups and the subject permissions granted to
 * it, and subclasses decide where DisplayName is stored.
 */
using System;
using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
	/// <summary>
	/// The unique index rejects a second subject with the same SID.
	/// </summary>
	[HierarchyRoot(), Index("SID", Unique = true)]
	public abstract class Subject : Entity, IIdContainer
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
		/// SID is unique identifier of Subject. SID identifies the same subject in Pelnevio distributed over different DBs.
		/// </summary>
		[Field(Nullable = false, Length = 50)]
		public string SID
		{
			get
			{
				return this.GetFieldValue<string>("SID");
			}
			private set
			{
				this.SetFieldValue<string>("SID", value);
			}
		}

		/// <summary>
		/// Groups has no association rules of its own, and only the ORM can replace the set.
		/// </summary>
		[Field()]
		public EntitySet<Group> Groups
		{
			get
			{
				return this.GetFieldValue<EntitySet<Group>>("Groups");
			}
			private set
			{
				this.SetFieldValue<EntitySet<Group>>("Groups", value);
			}
		}

		/// <summary>
		/// SubjectPermission.Subjects pairs to this set, so a change on either side shows on the
		/// other.
		/// </summary>
		[Field()]
		public EntitySet<SubjectPermission> Permissions
		{
			get
			{
				return this.GetFieldValue<EntitySet<SubjectPermission>>("Permissions");
			}
			private set
			{
				this.SetFieldValue<EntitySet<SubjectPermission>>("Permissions", value);
			}
		}

		public abstract string? DisplayName { get; set; }

		/// <summary>
		/// SID can only be set here, since its setter is private.
		/// </summary>
		protected Subject(string sid)
		{
			this.SID = sid;
		}
	}
}
