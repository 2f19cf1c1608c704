/*
 * Base for version edit models. The version constructor copies id, owner id, number, status,
 * description and read-only flag, while the parameterless one leaves every field at its default.
 */
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class VersionEditModel : ExtraFieldsOwner
{
  public long Id { get; set; }

  public long OwnerId { get; set; }

  public int VersionNumber { get; set; }

  public Status VersionStatus { get; set; }

  public string VersionDescription { get; set; } = null!;

  public bool IsReadOnly { get; set; }

  public VersionEditModel(Version version)
  {
    this.Id = version.Id;
    // Owner is read through the IVersion interface to get the owning object's id.
    this.OwnerId = ((IVersion)version).Owner.Id;
    this.VersionNumber = version.VersionNumber;
    this.VersionStatus = version.VersionStatus;
    this.VersionDescription = version.VersionDescription;
    this.IsReadOnly = version.IsReadOnly;
  }

  public VersionEditModel()
  {
  }
}
