/*
 * ToolMove holds the tool id, reason and user id shared by every move. Each subclass adds one
 * destination: a magazine place or a storage position.
 */
namespace DORSANEX.ToolManagement.Core.Models;

public class ToolMove
{
    public long ToolId { get; set; }
    public string Reason { get; set; }
    public long UserId { get; set; }
}

public class ToolMoveToMagazine : ToolMove
{
    public MagazineLocation MagazineLocation { get; set; }
}

public class ToolMoveToStorage : ToolMove
{
    public Storage StorageLocation { get; set; }
}
