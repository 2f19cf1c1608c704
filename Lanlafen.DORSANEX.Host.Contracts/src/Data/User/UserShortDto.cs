/*
 * Minimal user reference: a numeric id plus the name shown to people.
 */
namespace Lanlafen.DORSANEX.Host.Contracts.Data.User;

[JsonExcludeTypeInfo]
public class UserShortDto
{
    public long Id { get; set; }

    public string DisplayName { get; set; }
}
