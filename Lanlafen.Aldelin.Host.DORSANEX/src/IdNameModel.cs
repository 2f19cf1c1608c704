/*
 * Plain id and name pair, constructible empty or with both values.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IdNameModel
{
    public long Id { get; set; }
    public string Name { get; set; }

    public IdNameModel() { }

    public IdNameModel(long id, string name) { Id = id; Name = name; }
}
