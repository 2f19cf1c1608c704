/*
 * Describes one permission by its id, with an optional validation. Name calls the extractor on
 * every read and falls back to an empty string when the extractor or its result is null.
 */
using System;
using DORSANEX.Core.Settings;

namespace Lanlafen.Aldelin.Host.Base
{
  public class SecurityServiceSettingsContext
  {
    #region Constructor

    public SecurityServiceSettingsContext(string permissionId, Func<string> nameExtractor)
    {
      PermissionId = permissionId;
      this.nameExtractor = nameExtractor;
    }

    #endregion
    /// <summary>
    ///  Идентификатор разрешения
    /// </summary>
    public string PermissionId { get; }

    private Func<string> nameExtractor;
    public string Name => nameExtractor?.Invoke() ?? "";

    public ISettingValidation Validation { get; set; }
  }
}
