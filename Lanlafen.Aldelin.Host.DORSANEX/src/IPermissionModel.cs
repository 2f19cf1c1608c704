using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Permission Model
  /// </summary>
  public interface IPermissionModel : IModelWithId
  {
    /// <summary>
    /// Name
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// TextValue
    /// </summary>
    string TextValue { get; set; }

    /// <summary>
    /// PermissionType
    /// </summary>
    PermissionType PermissionType { get; set; }

    /// <summary>
    /// Group Id
    /// </summary>
    long GroupId { get; set; }
  }
}
