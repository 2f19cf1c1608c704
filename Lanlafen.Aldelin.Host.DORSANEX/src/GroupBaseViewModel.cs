using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// A security group's own fields; GroupViewModel adds its members and memberships.
/// </summary>
public class GroupBaseViewModel : IIdContainer, IGroupModel, IModelWithId
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string IdentityProvider { get; set; }
}
