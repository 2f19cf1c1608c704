using System.Collections.Generic;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Processing type fields without extra fields.
  /// </summary>
  public class ProcessingTypeBaseViewModel : IIdContainer, IProcessingTypeModel
  {
    public long Id { get; set; }
    public string Name { get; set; }
  }

  /// <summary>
  /// Adds extra fields to the base view; the dictionary starts empty, never null.
  /// </summary>
  public class ProcessingTypeViewModel : ProcessingTypeBaseViewModel, IExtraFieldsModel
  {
    public Dictionary<string, object> ExtraFields { get; set; } = new();
  }

  /// <summary>
  /// Input for creating or updating a processing type; ExtraFields defaults to an empty dictionary.
  /// </summary>
  public class ProcessingTypeInputModel : IProcessingTypeInputModel
  {
    public long Id { get; set; }
    public string Name { get; set; }
    public Dictionary<string, object> ExtraFields { get; set; } = new();
  }
}
