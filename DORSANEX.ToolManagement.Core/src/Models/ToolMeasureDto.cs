/*
 * A tool's measurement input is a tool id plus pairs of field id and value.
 * ToolMeasureFieldWithName adds a field name to ToolMeasureField.
 */
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Core.Models;

public class ToolMeasureDto
{
    public long ToolId { get; set; }
    public ToolMeasureFieldDto[] Fields { get; set; }
}

public class ToolMeasureFieldDto
{
    public long MeasuringFieldId { get; set; }
    public double Value { get; set; }
}

public class ToolMeasureFieldWithName : ToolMeasureField
{
    public string FieldName { get; set; }
}
