/*
 * Links an edge-parameters preset to the stored file that holds its icon.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

public class ToolEdgeParametersIcon : IIdContainer
{
    public long Id { get; set; }
    
    public long ToolEdgeParametersPresetId { get; set; }
    
    public long FileStorageId { get; set; }
}
