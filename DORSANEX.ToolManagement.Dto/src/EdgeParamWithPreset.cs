/*
 * Joins a magazine record's edge number, optional edge type and name, and JSON parameter text with
 * an icon file id and the tool symbols that go with it.
 */
namespace DORSANEX.ToolManagement.Dto;

public class EdgeParamWithPreset
{
    public long MagazineRecordId { get; set; }

    public int EdgeNumber { get; set; }

    public long? EdgeType { get; set; }

    public string? EdgeName { get; set; }

    public string? JsonParams { get; set; }

    public long IconFileId { get; set; }

    public ToolSymbol[]? Items { get; set; }
}
