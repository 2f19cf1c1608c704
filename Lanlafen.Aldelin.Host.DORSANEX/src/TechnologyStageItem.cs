/*
 * Plain stage record of a technology version: ids, name, description and an integer Order.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;
public class TechnologyStageItem
{
    public long Id { get; set; }
    public long TechnologyVersionId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public int Order { get; set; }
}
