/*
 * Shift name read models: the base carries Id, Name and Color, and ShiftNameViewModel adds an
 * extra-fields dictionary that starts empty.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ShiftNameBaseViewModel : IIdContainer, IShiftNameBaseModel, IModelWithId
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Color { get; set; }
}

[JsonExcludeTypeInfo]
public class ShiftNameViewModel : ShiftNameBaseViewModel, IExtraFieldsModel
{
    public Dictionary<string, object> ExtraFields { get; set; } = new();
}
