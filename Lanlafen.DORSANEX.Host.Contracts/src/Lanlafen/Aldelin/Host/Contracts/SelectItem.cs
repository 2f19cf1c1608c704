/*
 * Option for a selection list: a typed id, a display name and an Enum string.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.Contracts;

[JsonExcludeTypeInfo]
public class SelectItem<T>
{
    public T Id { get; set; }
    public string Name { get; set; }
    public string Enum { get; set; }
}
