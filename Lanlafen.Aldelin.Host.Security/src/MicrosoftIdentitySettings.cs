/*
 * ORM entity that stores a tenant ID and a client ID for one IdentityProvider, with a database key
 * of its own.
 */
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
	[HierarchyRoot()]
	public class MicrosoftIdentitySettings : Entity
	{
		[Field, Key()]
		public long Id
		{
			get
			{
				return this.GetFieldValue<long>("Id");
			}
			// The setter is empty, so assigning Id has no effect; the value is only read back
			// through GetFieldValue.
			private set
			{
			}
		}

		/// <summary>
		/// Removing the linked IdentityProvider clears this reference, while removing these
		/// settings leaves the provider untouched.
		/// </summary>
		[Field(), Association(OnOwnerRemove = OnRemoveAction.None, OnTargetRemove = OnRemoveAction.Clear)]
		public IdentityProvider IdentityProvider
		{
			get
			{
				return this.GetFieldValue<IdentityProvider>("IdentityProvider");
			}
			set
			{
				this.SetFieldValue<IdentityProvider>("IdentityProvider", value);
			}
		}

		[Field()]
		public string? TenantId
		{
			get
			{
				return this.GetFieldValue<string>("TenantId");
			}
			set
			{
				this.SetFieldValue<string>("TenantId", value);
			}
		}

		[Field()]
		public string? ClientId
		{
			get
			{
				return this.GetFieldValue<string>("ClientId");
			}
			set
			{
				this.SetFieldValue<string>("ClientId", value);
			}
		}
	}
}
