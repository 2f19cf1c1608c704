/*
 * Write-side control-program DTO. Types and department arrive as nullable ids; the factory
 * requires ProgramTypeId and ProcessingTypeId, while DepartmentId and Channel may stay null.
 */
using System.Collections.Generic;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ControlProgramInputModel : IControlProgramInputModel, IIdContainer, IExtraFieldsModel
  {
    public long Id { get; set; }
    public string Name { get; set; }
    public long? ProgramTypeId { get; set; }
    public long? ProcessingTypeId { get; set; }
    public string Category { get; set; }
    public long? DepartmentId { get; set; }
    public string Comment { get; set; }
    public int? Channel { get; set; }
    public Dictionary<string, object> ExtraFields { get; set; } = new();
  }
}
