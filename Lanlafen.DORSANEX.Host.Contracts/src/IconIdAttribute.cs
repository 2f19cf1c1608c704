/*
 * Marks an enum field with an icon id; Class and FullClass prefix it, e.g. 'user' gives 'fa-user'
 * and 'fa fa-user'.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
internal class IconIdAttribute : Attribute
{
    public string Id { get; }
    public string Class => $"fa-{Id}";
    public string FullClass => $"fa fa-{Id}";
    public IconIdAttribute(string id) => Id = id;
}
