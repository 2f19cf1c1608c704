/*
 * A reason as sent to clients, with id, name and colour, shared by segment rows and statistic
 * rows.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class ReferenceBookReasonsOfDowntimeDto
{
    public required long Id { get; set; }

    public required string Name { get; set; }

    public required string Color { get; set; }
}
