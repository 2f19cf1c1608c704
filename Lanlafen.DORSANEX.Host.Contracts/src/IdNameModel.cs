/*
 * Generic id and name pair; the parameterless constructor lets serializers and object initializers
 * build it.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class IdNameModel
{
    public long Id { get; set; }
    public string Name { get; set; }

    public IdNameModel()
    {
    }

    public IdNameModel(long id, string name)
    {
        Id = id;
        Name = name;
    }
}
