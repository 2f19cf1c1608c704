/*
 * Small carrier for a downtime reason type's id, inner Guid and name.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ReferenceBookOfDowntimeReasonTypeModel
  {
    public long Id { get; set; }
    public Guid InnerGuid { get; set; }
    public string Name { get; set; } = null!;
  }
}
