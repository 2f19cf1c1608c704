/*
 * Maps the host's security groups that belong to one identity provider to SCIM Core2Group objects,
 * and applies SCIM create, update and delete requests through ISecurityService. Reads go through
 * Query.All<Group>() filtered by the provider id and are projected with one of two expressions
 * built in the constructor. Writes first look up the stored group by SID within that provider.
 * Membership covers only child users, matched by SID.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.SCIM;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using Member = Microsoft.SCIM.Member;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.SCIM;

public class Core2GroupRepository
{
	/// <summary>
	/// Projection without members, kept as an expression tree so Select hands it to the query
	/// provider; mapWithMembers adds the child users as SID members.
	/// </summary>
	private readonly Expression<Func<Group, Core2Group>> map;

	private readonly Expression<Func<Group, Core2Group>> mapWithMembers;
	private readonly IUserStore userStore;
	private readonly ISecurityService securityService;
    
	/// <summary>
	/// Looks up the stored group by SID within the given provider, so a SID that belongs to another
	/// provider yields null.
	/// </summary>
	private Group GetByIdentifier(string identifier, long identityProviderId) =>
		Query.All<Group>()
			.Where(x => x.Extension.IdentityProvider.Id == identityProviderId)
			.FirstOrDefault(x => x.SID == identifier);

	public IQueryable<Core2Group> Get(long identityProviderId, bool includeMembers)
	{
		var query = Query.All<Group>()
			.Where(x => x.Extension.IdentityProvider.Id == identityProviderId);
		return includeMembers
			? query.Select(mapWithMembers)
			: query.Select(map);
	}

	/// <summary>
	/// SingleOrDefault returns null when no group has this SID and throws if more than one does.
	/// </summary>
	public Core2Group Get(string identifier, long identityProviderId, bool includeMembers)
	{
		return Get(identityProviderId, includeMembers)
			.SingleOrDefault(x => x.Identifier == identifier);
	}

	public Core2Group Create(Core2Group group, long identityProviderId)
	{
		var model = new GroupModel
		{
			Name = group.DisplayName,
			DisplayName = group.DisplayName,
		};
		var id = securityService.CreateGroup(model);
		var nsGroup = Query.Single<Group>(id);
		var identityProvider = Query.Single<IdentityProvider>(identityProviderId);
		var groupExtension = new GroupExtension
		{
			ExternalIdentifier = group.ExternalIdentifier,
			Created = (DateTimeOffset)group.Metadata.Created,
			LastModified = (DateTimeOffset)group.Metadata.LastModified,
			Group = nsGroup,
			IdentityProvider = identityProvider
		};
		// Re-reads the new group through the provider filter, so the caller gets the same
		// projection as Get, without members.
		return Get(nsGroup.SID, identityProviderId, false);
	}

	public void Update(Core2Group group, long identityProviderId)
	{
		var nsgroup = GetByIdentifier(group.Identifier, identityProviderId) 
		              ?? throw new InvalidOperationBusinessException($"Group with SID {group.Identifier} not found for IdP {identityProviderId}");
		// Only the name comes from the request; Description is carried over from the stored group.
		var gm = new GroupModel{Id = nsgroup.Id, Name = group.DisplayName, Description = nsgroup.Description};
		securityService.UpdateGroup(gm);

		nsgroup.Extension.LastModified = (DateTimeOffset)group.Metadata.LastModified;

		var usi = nsgroup.Childs.OfType<User>();
		// Current child users and requested members are compared by SID value only; SIDs that
		// userStore cannot resolve are skipped in both loops rather than causing a failure.
		var diff = CollectionDiffHelper.GetDiff(usi.Select(c => new Member{Value=c.SID}).ToList(), group.Members.ToList(), 
			(x,y)=>x.Value==y.Value);

		foreach (var userToAdd in diff.Add)
		{
			userStore.TryGetUserBySid(userToAdd.Value, out User user);
			if (user != null) { securityService.Include(user, nsgroup); }
		}

		foreach (var userToRemove in diff.Remove)
		{
			userStore.TryGetUserBySid(userToRemove.Value, out User user);
			if (user != null) { securityService.Exclude(user, nsgroup); }
		}
	}

	/// <summary>
	/// Deleting a group that is unknown for this provider does nothing, unlike Update, which
	/// throws.
	/// </summary>
	public void Delete(string identifier, long identityProviderId)
	{
		var nsgroup = GetByIdentifier(identifier, identityProviderId);
		if (nsgroup != null)
		{
			securityService.DropGroup(nsgroup.Id);
		}
	}

	public Core2GroupRepository(IUserStore userStore,ISecurityService securityService)
	{
		map = x => new Core2Group
		{
			Identifier = x.SID,
			// Get the external identifier that was recorded during Create.
			ExternalIdentifier = x.Extension.ExternalIdentifier,
			DisplayName = x.Name
		};
		mapWithMembers = x => new Core2Group
		{
			Identifier = x.SID,
			ExternalIdentifier = x.Extension.ExternalIdentifier,
			DisplayName = x.Name,
			Members = x.Childs.OfType<User>().Select(c => new Member {Value = c.SID})
		};
		this.userStore = userStore;
		this.securityService = securityService;
	}
}
