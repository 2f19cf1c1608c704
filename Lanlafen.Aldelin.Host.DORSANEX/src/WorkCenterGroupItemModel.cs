/*
 * Describes a work center group item by its id, name, path and item type.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class WorkCenterGroupItemModel
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Path { get; set; }
    public WorkCenterGroupItemType Type { get; set; }
}
