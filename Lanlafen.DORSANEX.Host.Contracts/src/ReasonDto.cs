/*
 * Reason reference with an id, a name and a color string.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class ReasonDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Color { get; set; }
}
