/*
 * Input DTO for creating or editing a shift break name; ExtraFields starts as an empty dictionary
 * rather than null.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ShiftBreakNameInputModel : IShiftBreakNameInputModel, IIdContainer, IExtraFieldsModel
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Color { get; set; }
    public Dictionary<string, object> ExtraFields { get; set; } = new();
}
