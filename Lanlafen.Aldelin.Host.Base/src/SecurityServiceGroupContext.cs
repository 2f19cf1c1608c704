/*
 * Describes a group of security settings identified by a GUID and collects its permissions in a
 * set. The constructor registers the fully assigned object with its ISecurityWrapper service as
 * its last step. The group name is recomputed from the extractor on every read, and is empty when
 * the extractor or its result is null.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.Base
{
  public class SecurityServiceGroupContext
  {
    #region Constructor

    public SecurityServiceGroupContext(string groupGuid, Func<string> nameExtractor, ISecurityWrapper service)
    {
      // Guid.Parse throws on a null or malformed string, so the group is never registered in that
      // case.
      Guid = Guid.Parse(groupGuid);
      this.nameExtractor = nameExtractor;
      Service = service;
      service.RegisterGroup(this);
    }

    #endregion
    private readonly HashSet<SecurityServiceSettingsContext> permissions = new HashSet<SecurityServiceSettingsContext>();

    public ISecurityWrapper Service { get; }

    public long Id { get; set; }

    /// <summary>
    /// Guid группы настроек из месседжа
    /// </summary>
    public Guid Guid { get; }

    private Func<string> nameExtractor;
    public string GroupName => nameExtractor?.Invoke() ?? "";

    public IEnumerable<SecurityServiceSettingsContext> Permissions => permissions;

    public void AddPermission(SecurityServiceSettingsContext permission)
    {
      permissions.Add(permission);
    }
  }
}
