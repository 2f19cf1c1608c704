using System;
using System.Linq;
using Microsoft.SCIM;
using Lanlafen.Aldelin.Host.Security.IdentityProviders;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.SCIM;

/// <summary>
/// The group side of the SCIM service: every call works on the groups of the identity provider that
/// signed the request in. A single group is given with its members, a list without them.
/// </summary>
public class GroupScimProvider
{
	private readonly Core2GroupRepository repository;
	private readonly HttpContextIdentityProviderSupplier identityProviderSupplier;

	private long IdentityProviderId => identityProviderSupplier.GetIdentityProviderId();

	/// <summary>
	/// The repository needs the metadata times; a client that sends none gets the time of the call.
	/// </summary>
	public Core2Group Create(Core2Group group)
	{
		var now = DateTime.UtcNow;
		group.Metadata ??= new Core2Metadata { Created = now, LastModified = now };
		return repository.Create(group, IdentityProviderId);
	}

	public Core2Group Retrieve(string identifier) => repository.Get(identifier, IdentityProviderId, true);

	public Core2Group[] Query() => repository.Get(IdentityProviderId, false).ToArray();

	/// <summary>
	/// A group sent without members keeps none: the repository compares the members given with the stored ones.
	/// </summary>
	public Core2Group Replace(Core2Group group)
	{
		group.Metadata ??= new Core2Metadata();
		group.Metadata.LastModified = DateTime.UtcNow;
		group.Members ??= Array.Empty<Member>();
		repository.Update(group, IdentityProviderId);
		return repository.Get(group.Identifier, IdentityProviderId, true);
	}

	public void Delete(string identifier) => repository.Delete(identifier, IdentityProviderId);

	public GroupScimProvider(Core2GroupRepository repository, HttpContextIdentityProviderSupplier identityProviderSupplier)
	{
		this.repository = repository;
		this.identityProviderSupplier = identityProviderSupplier;
	}
}
