/*
 * Group models: the base one holds name, description and identity provider, and the extended one
 * adds member and membership lists.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IGroupExtendedModel : IGroupModel, IModelWithId
{
    IEnumerable<GroupMemberModel> Members { get; set; }
    IEnumerable<GroupMemberModel> Memberships { get; set; }
}

public interface IGroupModel : IModelWithId
{
    string Name { get; set; }
    string Description { get; set; }
    string IdentityProvider { get; set; }
}
