/*
 * Write-side brigade DTO: the brigadier and employees arrive as user ids, which the brigade
 * factory resolves, and ExtraFields starts as an empty dictionary.
 */
using System.Collections.Generic;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class BrigadeInputModel : IBrigadeInputModel, IIdContainer, IExtraFieldsModel
  {
    public long Id { get; set; }
    public string Name { get; set; }
    public long? BrigadierId { get; set; }
    public long[] EmployeesIds { get; set; }
    public Dictionary<string, object> ExtraFields { get; set; } = new();
  }
}
