/*
 * Move request whose target is a storage location instead of a magazine.
 */
using DORSANEX.ToolManagement.Core.Models;

namespace DORSANEX.ToolManagement.Api.Models;

public class ToolMoveToStorage : ToolMove
{
    public Storage StorageLocation { get; set; }
}
