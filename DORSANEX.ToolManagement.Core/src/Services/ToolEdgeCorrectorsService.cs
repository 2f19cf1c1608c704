using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using DORSANEX.Core.DO.Context;
using DORSANEX.ToolManagement.Core.Models;

namespace DORSANEX.ToolManagement.Core.Services;

/// <summary>
/// Edge corrections of tools: the edge parameter readings taken from the machines, one row per
/// reading, with one column per parameter of the edge type presets the readings belong to.
/// Tools are chosen either by tool instance or by equipment within a time interval.
/// </summary>
public class ToolEdgeCorrectorsService
{
    private readonly IDatabaseContext dbContext;

    public ToolEdgeCorrectorsService(IDatabaseContext dbContext)
    {
        this.dbContext = dbContext;
    }

    /// <summary>
    /// The parameter columns of the chosen readings: each parameter of their presets once, in
    /// preset and parameter order, named by its symbol and titled by the symbol's system name.
    /// Without any parameter the error tells that there is nothing to show.
    /// </summary>
    public ToolsParamsInfo GetEdgeCorrectionsParameters(long[] instanceIds, EquipmentAndTimeDto locationDto)
    {
        var paramsInfo = GetSymbols(GetEvents(instanceIds, locationDto))
            .Select(x => new ToolsParamInfo { Name = x.Symbol, Title = x.SymbolName })
            .ToArray();

        return new ToolsParamsInfo
        {
            ParamsInfo = paramsInfo,
            Error = paramsInfo.Length == 0
                ? new ToolsParamsError { Key = "edgeCorrectionsParametersNotFound", Params = Array.Empty<string>() }
                : null
        };
    }

    /// <summary>
    /// The rows of the chosen readings, newest first, built as a type made at run time: the
    /// reading's fields plus one column per parameter, typed by the symbol's data type and read
    /// from the reading's JSON values by the symbol.
    /// </summary>
    public (IQueryable<object> data, Type dtoType) LoadEdgeCorrectionsData(long[] instanceIds, EquipmentAndTimeDto locationDto)
    {
        var events = GetEvents(instanceIds, locationDto);
        var symbols = GetSymbols(events);

        var eventFields = typeof(ToolEdgeParamsEvent).GetFields().Where(x => x.Name != nameof(ToolEdgeParamsEvent.ParamValues)).ToArray();
        var properties = eventFields.ToDictionary(x => x.Name, x => x.FieldType);
        var parameterTypes = new Dictionary<string, Type>();
        foreach (var symbol in symbols)
        {
            if (properties.ContainsKey(symbol.Symbol))
                continue;
            var type = GetParameterType(symbol.Type);
            properties[symbol.Symbol] = type;
            parameterTypes[symbol.Symbol] = type;
        }

        var converter = D2OConverterFactory.GetConverter(properties);
        var rows = events.Select(e =>
        {
            var record = eventFields.ToDictionary(x => x.Name, x => x.GetValue(e));
            foreach (var (name, value) in ReadParameters(e.ParamValues, parameterTypes))
                record[name] = value;
            return converter.Convert(record);
        }).ToArray();

        return (rows.AsQueryable(), converter.ObjType);
    }

    private ToolEdgeParamsEvent[] GetEvents(long[] instanceIds, EquipmentAndTimeDto locationDto)
    {
        var edgeParams = dbContext.Session.Query.All<Domain.ToolEdgeParams>();
        if (instanceIds != null)
        {
            edgeParams = edgeParams.Where(x => x.MagazineRecord.ToolInstance != null && instanceIds.Contains(x.MagazineRecord.ToolInstance.Id));
        }
        else
        {
            var start = new DateTimeOffset(locationDto.StartMoment!.Value);
            var end = new DateTimeOffset(locationDto.EndMoment!.Value);
            var equipmentIds = locationDto.EquipmentIds;
            edgeParams = edgeParams.Where(x => equipmentIds.Contains(x.MagazineRecord.EquipmentToolData.EquipmentId)
                                               && x.Timestamp >= start && x.Timestamp <= end);
        }

        return edgeParams
            .OrderByDescending(x => x.Timestamp)
            .ToArray()
            .Select(x => new ToolEdgeParamsEvent
            {
                Timestamp = x.Timestamp,
                ParamValues = x.Parameters,
                EdgeNumber = x.EdgeNumber,
                EquipmentId = x.MagazineRecord.EquipmentToolData.EquipmentId,
                MagazineNumber = x.MagazineRecord.MagazineNumber,
                PlaceNumber = x.MagazineRecord.PlaceNumber,
                ToolName = x.MagazineRecord.ToolInstance?.Name ?? x.MagazineRecord.ToolType?.Name,
                ToolId = x.MagazineRecord.ToolId,
                ToolNumber = x.MagazineRecord.ToolNumber,
                ToolInstanceId = x.MagazineRecord.ToolInstance?.Id,
                EdgeType = x.EdgeType,
                ToolEdgeParametersPresetId = x.ToolEdgeParametersPreset?.Id ?? 0,
                EdgeTypeCode = x.ToolEdgeParametersPreset?.EdgeType ?? (int)x.EdgeType,
                EdgeTypeName = x.ToolEdgeParametersPreset?.EdgeName,
                EdgeTypeIconFileStorageId = x.ToolEdgeParametersPreset?.Icon?.FileStorage?.Id
            })
            .ToArray();
    }

    private (string Symbol, string SymbolName, string Type)[] GetSymbols(ToolEdgeParamsEvent[] events)
    {
        var presetIds = events.Select(x => x.ToolEdgeParametersPresetId).Where(x => x != 0).Distinct().ToArray();

        return dbContext.Session.Query.All<Domain.ToolEdgeParameter>()
            .Where(x => presetIds.Contains(x.Owner.Id) && x.Symbol != null)
            .OrderBy(x => x.Owner.Id)
            .ThenBy(x => x.Id)
            .ToArray()
            .Select(x => (x.Symbol.Symbol, x.Name ?? x.Symbol.SystemName, x.Symbol.Type))
            .DistinctBy(x => x.Item1)
            .ToArray();
    }

    private static Type GetParameterType(string typeName)
    {
        var type = string.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName);
        if (type == null)
            return typeof(string);
        return type.IsValueType ? typeof(Nullable<>).MakeGenericType(type) : type;
    }

    /// <summary>
    /// Values missing from the JSON, or of another kind than the column, stay empty.
    /// </summary>
    private static IEnumerable<(string, object)> ReadParameters(string paramValues, Dictionary<string, Type> parameterTypes)
    {
        if (string.IsNullOrWhiteSpace(paramValues))
            yield break;

        using var document = JsonDocument.Parse(paramValues);
        if (document.RootElement.ValueKind != JsonValueKind.Object)
            yield break;

        foreach (var property in document.RootElement.EnumerateObject())
        {
            if (!parameterTypes.TryGetValue(property.Name, out var type))
                continue;
            object value;
            try
            {
                value = type == typeof(string) && property.Value.ValueKind != JsonValueKind.String
                    ? property.Value.GetRawText()
                    : property.Value.Deserialize(type);
            }
            catch (Exception e) when (e is JsonException or FormatException or InvalidOperationException)
            {
                continue;
            }
            yield return (property.Name, value);
        }
    }
}
