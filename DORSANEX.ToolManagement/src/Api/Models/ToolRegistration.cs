/*
 * Request body for registering a tool: name, description, tool type id, initial storage location
 * and reason.
 */
using DORSANEX.ToolManagement.Core.Models;

namespace DORSANEX.ToolManagement.Api.Models;

public class ToolRegistration
{
    public string Name { get; set; }

    public string Description { get; set; }

    public long ToolTypeId { get; set; }

    public Storage StorageLocation { get; set; }

    public string Reason { get; set; }
}
