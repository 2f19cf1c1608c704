using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Edits permission values by type; the typed editors return the new value in serialized form.
  /// </summary>
  public interface IPermissionEditService
  {
    /// <summary>
    /// Edits the permission of logical type.
    /// </summary>
    /// <param name="model">The edit model.</param>
    /// <returns>
    /// String with new serialized value.
    /// </returns>
    string EditLogicalPermission(LogicalPermissionEditModel model);

    /// <summary>
    /// Edits the permission of numeric type.
    /// </summary>
    /// <param name="model">The edit model.</param>
    /// <returns>
    /// String with new serialized value.
    /// </returns>
    string EditNumericPermission(NumericPermissionEditModel model);

    /// <summary>
    /// Edits the subject permission.
    /// </summary>
    /// <param name="model">The edit model.</param>
    /// <returns>True - if edited, False - if permission was -1 value (-1 pemissions can not be edited)</returns>
    bool EditSubjectPermission(SubjectPermissionEditModel model);

    /// <summary>
    /// Edits the permission of text type.
    /// </summary>
    /// <param name="model">The model.</param>
    /// <returns>
    /// String with new serialized value.
    /// </returns>
    string EditTextPermission(TextPermissionEditModel model);
  }
}
