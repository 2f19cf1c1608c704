/*
 * Plain DTOs for control program types: a view model with Id and Name, a variant that adds an
 * extra-fields dictionary, and an input model that carries Id, Name and extra fields.
 */
using DORSANEX.Core.Contracts;

using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Типы управляющих программ
  /// </summary>
  public class ControlProgramTypeBaseViewModel : IIdContainer, IControlProgramTypeModel
  {
    public long Id { get; set; }

    public string Name { get; set; }
  }

  /// <summary>
  /// Типы управляющих программ
  /// </summary>
  public class ControlProgramTypeViewModel : ControlProgramTypeBaseViewModel, IExtraFieldsModel
  {
    /// <summary>
    /// Starts as an empty dictionary, so it is null only if a caller sets it to null.
    /// </summary>
    public Dictionary<string, object> ExtraFields { get; set; } = [];
  }

  public class ControlProgramTypeInputModel : IControlProgramTypeInputModel
  {
    public long Id { get; set; }
    public string Name { get; set; }
    public Dictionary<string, object> ExtraFields { get; set; } = [];
  }
}
