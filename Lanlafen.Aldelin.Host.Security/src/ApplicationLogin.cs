/*
 * Defines a stored login for an application, identified by a random GUID token. Both constructors
 * set the application id and generate a new token. Unique indexes allow one login per application
 * id and keep tokens distinct.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.Security
{
	[Index("ApplicationSecurityToken", Unique = true)]
	[Index("ApplicationId", Unique = true)]
	[EntityType]
	public class ApplicationLogin : Login
	{
		public static string ApplicationLoginProviderName = "Application";

		public override string ProviderName => ApplicationLoginProviderName;

		[Field(Nullable = false)]
		public Guid ApplicationSecurityToken { get; set; }

		[Field]
		public long ApplicationId { get; set; }

		/// <summary>
		/// The provider key is the token's text form, so it follows any later change to the token.
		/// </summary>
		public override string ProviderKey => ApplicationSecurityToken.ToString();

		public ApplicationLogin(long applicationId, User applicationUser) : base()
		{
			ApplicationId = applicationId;
			User = applicationUser;
			ApplicationSecurityToken = Guid.NewGuid();
		}

		/// <summary>
		/// Leaves User unassigned, unlike the other constructor.
		/// </summary>
		public ApplicationLogin(long applicationId) : base()
		{
			ApplicationId = applicationId;
			ApplicationSecurityToken = Guid.NewGuid();
		}
	}
}
