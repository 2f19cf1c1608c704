/*
 * Read models for shift break names: the base type holds Id, Name and Color, and the derived type
 * adds an extra-fields dictionary that starts empty.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ShiftBreakNameBaseViewModel : IIdContainer, IShiftBreakNameBaseModel, IModelWithId
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Color { get; set; }
}

[JsonExcludeTypeInfo]
public class ShiftBreakNameViewModel : ShiftBreakNameBaseViewModel, IExtraFieldsModel
{
    public Dictionary<string, object> ExtraFields { get; set; } = new();
}
