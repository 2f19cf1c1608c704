/*
 * Input for registering a tool: name, optional description, tool type, optional storage position,
 * reason and acting user.
 */
namespace DORSANEX.ToolManagement.Core.Models;

public class ToolRegistration
{
    public string Name { get; set; }
    public string? Description { get; set; }
    public long ToolTypeId { get; set; }
    public Storage? StorageLocation { get; set; }
    public string Reason { get; set; }
    public long UserId { get; set; }
}
