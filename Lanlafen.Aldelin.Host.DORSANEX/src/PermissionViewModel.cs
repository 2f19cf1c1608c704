/*
 * Flat permission DTO that also carries its owning group's id; it meets PermissionMapper's
 * constraints (class, IPermissionModel, parameterless constructor), so it can be that mapper's
 * target.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class PermissionViewModel : IIdContainer, IPermissionModel
{
  public long Id { get; set; }
  public string Name { get; set; }
  public string TextValue { get; set; }
  public PermissionType PermissionType { get; set; }
  public long GroupId { get; set; }
}
