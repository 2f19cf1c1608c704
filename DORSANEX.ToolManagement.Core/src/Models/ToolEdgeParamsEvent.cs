/*
 * Plain data carriers with public fields. One holds a set of equipment ids with an optional start
 * and end moment. One is an event holding one tool edge's parameter values together with its
 * place, its tool and its edge-type details. Others hold parameter names and titles with an
 * optional error made of a key and parameter strings, and a symbol tied to an edge type and a
 * preset.
 */
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Core.Models;

public class EquipmentAndTimeDto
{
    public long[] EquipmentIds;
    public DateTime? StartMoment;
    public DateTime? EndMoment;
}

public class ToolEdgeParamsEvent
{
    public DateTimeOffset Timestamp;
    public string? ParamValues;
    public int EdgeNumber;
    public long? EquipmentId;
    public int? MagazineNumber;
    public int? PlaceNumber;
    public string ToolName;
    public string ToolId;
    public int? ToolNumber;
    public long? ToolInstanceId;
    public long EdgeType;
    public long ToolEdgeParametersPresetId;
    public int EdgeTypeCode;
    public string EdgeTypeName;
    public long? EdgeTypeIconFileStorageId;
}

public class ToolsParamInfo
{
    public string Name;
    public string Title;
}

public class ToolsParamsError
{
    public string Key;
    public string[] Params;
}

public class ToolsParamsInfo
{
    public ToolsParamInfo[] ParamsInfo;
    public ToolsParamsError? Error;
}
public class ToolSymbolInfo
{
    public string Symbol;
    public string SymbolName;
    public long EdgeType;
    public long PresetId;
}
