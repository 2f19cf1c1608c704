/*
 * Identity of a person, with an id, SID, display name and personnel number, all required and set
 * only at initialization.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class PersonnelInfoDto
{
    public required long Id { get; init; }
    public required string SID { get; init; }
    public required string DisplayName { get; init; }
    public required string PersonnelNumber { get; init; }
}
