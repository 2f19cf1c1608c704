/*
 * Describes a grid: its key field name and its column descriptors.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class GridDescriptorModel
{
    public string KeyField { get; set; }

    public ColumnDescriptorModel[] Columns { get; set; }
}
