using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// A 3D model's name and description with its extra fields; ThreeDimensionalModelViewModel adds the
/// corrections and the original file.
/// </summary>
public class ThreeDimensionalModelBaseViewModel : IIdContainer, IThreeDimensionalModelBaseModel, IExtraFieldsModel, IModelWithId
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public Dictionary<string, object> ExtraFields { get; set; } = new();
}
