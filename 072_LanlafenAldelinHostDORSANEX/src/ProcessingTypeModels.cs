using DORSANEX.Core.Contracts;

using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Виды обработки управляющих программ
  /// </summary>
  public class ProcessingTypeBaseViewModel : IIdContainer, IProcessingTypeModel
  {
    /// <summary>
    /// Identifier of the reference book entry.
    /// </summary>
    public long Id { get; set; }

    public string Name { get; set; }
  }

  /// <summary>
  /// Виды обработки управляющих программ
  /// </summary>
  public class ProcessingTypeViewModel : ProcessingTypeBaseViewModel, IExtraFieldsModel
  {
    /// <summary>
    /// Custom field values keyed by field name; starts empty rather than null.
    /// </summary>
    public Dictionary<string, object> ExtraFields { get; set; } = [];
  }

  /// <summary>
  /// Input for creating or updating a processing type, with its custom field values.
  /// </summary>
  public class ProcessingTypeInputModel : IProcessingTypeInputModel
  {
    public long Id { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// Starts empty so a request without custom fields still has a dictionary.
    /// </summary>
    public Dictionary<string, object> ExtraFields { get; set; } = [];
  }
}
