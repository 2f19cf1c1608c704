using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
  /// <summary>
  /// Permission that has a logical value.
  /// </summary>
  public sealed class LogicalPermission : PermissionBase, IPermissionValueProvider<bool>
  {
    /// <summary>
    /// Gets logical value stored.
    /// </summary>
    [Field]
    public bool Value { get; set; }

    /// <summary>
    /// Only internal code can create a logical permission. The default becomes the stored value
    /// right away, and setting Value later overwrites it.
    /// </summary>
    internal LogicalPermission(string pid, string name, bool defaultValue, PermissionGroup group):
      base(pid, name, group)
    {
      Value = defaultValue;
    }
  }

}
