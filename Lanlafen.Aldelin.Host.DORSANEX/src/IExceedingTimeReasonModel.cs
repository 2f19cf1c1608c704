/*
 * Two shapes for an exceeding-time reason: an input form that also carries extra fields, and a
 * stored model with an id.
 */
using DORSANEX.Core.Contracts;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IExceedingTimeReasonInputModel : IIdContainer, IExtraFieldsModel
{
    string Code { get; set; }
    string Name { get; set; }
    string Color { get; set; }
    bool IsAdditionalTime { get; set; }
    /// <summary>
    /// Nullable here, unlike the model's int SortOrder, so input may leave the order unset.
    /// </summary>
    int? SortOrder { get; set; }
}

public interface IExceedingTimeReasonModel : IModelWithId
{
    string Code { get; set; }
    string Name { get; set; }
    string Color { get; set; }
    bool IsAdditionalTime { get; set; }
    int SortOrder { get; set; }
}
