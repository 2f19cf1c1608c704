/*
 * Data shapes holding id lists of work centers, work center groups and departments; the assign
 * variant adds a required user SID, and one class has no members.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class AssignMasterModel : RegisterMasterModel
{
    public required string AssignUserSid { get; set; }
}

public class MasterRegistrationUpdatedAction;

public class RegisterMasterModel
{
    /// <summary>
    /// Each list defaults to an empty array, so an omitted list reads as empty, not null.
    /// </summary>
    public IReadOnlyCollection<long> WorkCenterIds { get; set; } = Array.Empty<long>();
    public IReadOnlyCollection<long> WorkCenterGroupIds { get; set; } = Array.Empty<long>();
    public IReadOnlyCollection<long> DepartmentIds { get; set; } = Array.Empty<long>();
}
