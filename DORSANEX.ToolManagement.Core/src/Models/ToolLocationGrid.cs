/*
 * One period in a tool's location history. It holds a start and an optional end, the id of the
 * action that produced it, the storage or magazine place, and a withdrawn flag.
 */
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Core.Models;

public class ToolLocationGrid
{
    public long Id { get; set; }
    public DateTimeOffset Start { get; set; }
    public DateTimeOffset? End { get; set; }

    public long ActionId { get; set; }

    public Storage? StorageLocation { get; set; }
    public MagazineLocation? MagazineLocation { get; set; }
    public bool Withdrawed { get; set; }
}
