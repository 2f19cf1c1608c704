/*
 * ToolTypeComponentFull extends ToolTypeComponent with editable properties, uploaded image strings
 * and stored images. Each ToolTypeComponentImage ties a file-storage id to one component, with a
 * sort order and an optional URL.
 */
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Core.Models;

public class ToolTypeComponentFull: ToolTypeComponent
{
    public EditableProperty[] Properties { get; set; }

    public string[] UploadedImages { get; set; }
    public ToolTypeComponentImage[] Images { get; set; }
}

public class ToolTypeComponentImage
{
    public long Id { get; set; }
    public long ToolTypeComponentId { get; set; }
    public int Order { get; set; }
    public long FileStorageId { get; set; }
    public string? Url { get; set; }
}
