/*
 * Input DTO for creating or editing a shift name, with Id, Name, Color and an extra-fields
 * dictionary that starts empty.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ShiftNameInputModel : IShiftNameInputModel, IIdContainer, IExtraFieldsModel
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Color { get; set; }
    public Dictionary<string, object> ExtraFields { get; set; } = new();
}
