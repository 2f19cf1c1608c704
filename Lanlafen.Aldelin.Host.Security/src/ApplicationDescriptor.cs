/*
 * Plain data holder describing an application by numeric id, Guid, type, name and description,
 * with no behaviour.
 */
using System;

namespace Lanlafen.Aldelin.Host.Security
{
  public class ApplicationDescriptor
  {
    public long ApplicationId { get; set; }

    public Guid ApplicationGuid { get; set; }

    public string ApplicationType { get; set; }

    public string ApplicationName { get; set; }

    public string ApplicationDescription { get; set; }

  }
}
