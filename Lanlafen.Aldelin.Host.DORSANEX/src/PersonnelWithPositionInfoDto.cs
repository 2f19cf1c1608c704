/*
 * Person identity plus position name, which ForemanShiftService fills from Position.Name for the
 * foreman, the opener and the closer.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class PersonnelWithPositionInfoDto
{
    public required long Id { get; init; }
    public required string SID { get; init; }
    public required string DisplayName { get; init; }
    public required string PersonnelNumber { get; init; }
    public required string PositionName { get; init; }
}
