using System;
using System.Linq;
using Microsoft.SCIM;
using Lanlafen.Aldelin.Host.Security.IdentityProviders;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.SCIM;

/// <summary>
/// The user side of the SCIM service: every call works on the users of the identity provider that
/// signed the request in.
/// </summary>
public class UserScimProvider
{
	private readonly Core2UserRepository repository;
	private readonly HttpContextIdentityProviderSupplier identityProviderSupplier;

	private long IdentityProviderId => identityProviderSupplier.GetIdentityProviderId();

	/// <summary>
	/// The repository needs the metadata times; a client that sends none gets the time of the call.
	/// </summary>
	public Core2EnterpriseUser Create(Core2EnterpriseUser user)
	{
		var now = DateTime.UtcNow;
		user.Metadata ??= new Core2Metadata { Created = now, LastModified = now };
		return repository.Create(user, IdentityProviderId);
	}

	public Core2EnterpriseUser Retrieve(string identifier) => repository.Get(identifier, IdentityProviderId);

	public Core2EnterpriseUser[] Query() => repository.Get(IdentityProviderId).ToArray();

	public Core2EnterpriseUser Replace(Core2EnterpriseUser user)
	{
		user.Metadata ??= new Core2Metadata();
		user.Metadata.LastModified = DateTime.UtcNow;
		repository.Update(user, IdentityProviderId);
		return repository.Get(user.Identifier, IdentityProviderId);
	}

	public void Delete(string identifier) => repository.Delete(identifier, IdentityProviderId);

	public UserScimProvider(Core2UserRepository repository, HttpContextIdentityProviderSupplier identityProviderSupplier)
	{
		this.repository = repository;
		this.identityProviderSupplier = identityProviderSupplier;
	}
}
