/*
 * Serves HTTP endpoints that read the tool magazine state of equipment and load edge correction
 * data. GetMagazineInfo returns the open records of one magazine. The POST endpoints take lists of
 * magazine record ids and, for each record or edge, keep only the row with the newest Timestamp.
 * GetToolEdgeParameter also attaches preset, icon and symbol data to each edge row. The two
 * correction endpoints check the request with ValidateCorrectionsDataRequest and then call
 * ToolEdgeCorrectorsService, and PrepareGridResult shapes the grid data. The only shared state is
 * the injected repositories and the service, which are set once in the constructor.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;

using DORSANEX.ToolManagement.Api.Models;
using DORSANEX.ToolManagement.Core.Models;
using DORSANEX.ToolManagement.Core.Services;
using DORSANEX.ToolManagement.Dto;

using Microsoft.AspNetCore.Mvc;

using Lanlafen.Orm;
using Lanlafen.Orm.Linq;

namespace DORSANEX.ToolManagement.Api.Controllers;

/// <summary>
/// Контроллер информации из магазина оборудования.
/// </summary>
[Route("api/[controller]")]
[ApiController]
public class MagazineInfoController : ControllerBase
{
    /// <summary>
    /// The endpoints build LINQ queries on Get() of these repositories and run them with ToArray or
    /// with the grid helpers at the end of the class.
    /// </summary>
    private readonly IRepositoryBase<EquipmentToolData, EquipmentToolData> equipmentToolDataRepository;
    private readonly IRepositoryBase<MagazineRecord, MagazineRecord> magazineRecordRepository;
    private readonly IRepositoryBase<ToolParams, ToolParams> toolParamsRepository;
    private readonly IRepositoryBase<ToolEdgeLife, ToolEdgeLife> toolEdgeLifeRepository;
    private readonly IRepositoryBase<ToolEdgeParams, ToolEdgeParams> toolEdgeParamsRepository;
    private readonly IRepositoryBase<ToolEdgeParametersPreset, ToolEdgeParametersPreset> toolEdgeParametersPresetRepository;
    private readonly IRepositoryBase<ToolEdgeParametersIcon, ToolEdgeParametersIcon> toolEdgeParametersIconRepository;
    private readonly IRepositoryBase<ToolEdgeParameter, ToolEdgeParameter> toolEdgeParameterRepository;
    private readonly IRepositoryBase<ToolSymbol, ToolSymbol> toolSymbolRepository;

    /// <summary>
    /// Only the two edge correction endpoints use this service; the magazine, parameter and edge
    /// endpoints read the repositories directly.
    /// </summary>
    private readonly ToolEdgeCorrectorsService toolEdgeCorrectorsService;

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="equipmentToolDataRepository">Репозиторий данных о составе магазина оборудования.</param>
    /// <param name="magazineRecordRepository">Репозиторий записей.</param>
    /// <param name="toolParamsRepository">Репозиторий параметров инструмента.</param>
    /// <param name="toolEdgeLifeRepository">Репозиторий ресурсов режущих кромок.</param>
    /// <param name="toolEdgeParamsRepository">Репозиторий параметров режущих кромок.</param>
    /// <param name="toolEdgeParametersPresetRepository">Репозиторий предустановленных параметров режущих кромок инструмента.</param>
    /// <param name="toolEdgeParametersIconRepository">Репозиторий иконок предустановленных параметров режущих кромок инструмента.</param>
    /// <param name="toolEdgeParameterRepository">Репозиторий параметров режущей кромки.</param>
    /// <param name="toolSymbolRepository">Репозиторий символов режущей кромки.</param>
    /// <param name="toolEdgeCorrectorsService">Сервис для работы с корректорами режущих кромок инструментов.</param>
    public MagazineInfoController(
        IRepositoryBase<EquipmentToolData, EquipmentToolData> equipmentToolDataRepository,
        IRepositoryBase<MagazineRecord, MagazineRecord> magazineRecordRepository,
        IRepositoryBase<ToolParams, ToolParams> toolParamsRepository,
        IRepositoryBase<ToolEdgeLife, ToolEdgeLife> toolEdgeLifeRepository,
        IRepositoryBase<ToolEdgeParams, ToolEdgeParams> toolEdgeParamsRepository,
        IRepositoryBase<ToolEdgeParametersPreset, ToolEdgeParametersPreset> toolEdgeParametersPresetRepository,
        IRepositoryBase<ToolEdgeParametersIcon, ToolEdgeParametersIcon> toolEdgeParametersIconRepository,
        IRepositoryBase<ToolEdgeParameter, ToolEdgeParameter> toolEdgeParameterRepository,
        IRepositoryBase<ToolSymbol, ToolSymbol> toolSymbolRepository,
        ToolEdgeCorrectorsService toolEdgeCorrectorsService)
    {
        this.equipmentToolDataRepository = equipmentToolDataRepository;
        this.magazineRecordRepository = magazineRecordRepository;
        this.toolParamsRepository = toolParamsRepository;
        this.toolEdgeLifeRepository = toolEdgeLifeRepository;
        this.toolEdgeParamsRepository = toolEdgeParamsRepository;
        this.toolEdgeParametersPresetRepository = toolEdgeParametersPresetRepository;
        this.toolEdgeParametersIconRepository = toolEdgeParametersIconRepository;
        this.toolEdgeParameterRepository = toolEdgeParameterRepository;
        this.toolSymbolRepository = toolSymbolRepository;

        this.toolEdgeCorrectorsService = toolEdgeCorrectorsService;
    }

    /// <summary>
    /// Получение информации из магазина оборудования.
    /// </summary>
    /// <param name="equipmentId">Идентификатор оборудования.</param>
    /// <param name="magazineNumber">Номер магазина.</param>
    /// <returns>Записи.</returns>
    [HttpGet("getMagazineInfo/{equipmentId}/{magazineNumber}")]
    public MagazineRecord[] GetMagazineInfo(long equipmentId, int magazineNumber)
    {
        // SingleOrDefault allows at most one EquipmentToolData row per equipment id: no row gives
        // null, and two or more rows throw instead of picking one.
        EquipmentToolData? equipmentToolData = equipmentToolDataRepository.Get().SingleOrDefault(x => x.EquipmentId == equipmentId);

        if (equipmentToolData is null)
        {
            // An unknown equipment id returns an empty array, the same answer as a magazine with
            // no records.
            return Array.Empty<MagazineRecord>();
        }

        // Keeps only the records of the requested magazine whose EndDate is null, sorted by place.
        // For example, open records at places 3, 1 and 2 come back in the order 1, 2, 3. Closed
        // records, whose EndDate is set, are left out.
        return magazineRecordRepository.Get()
                                       .Where(x => x.EquipmentToolDataId == equipmentToolData.Id
                                                && x.MagazineNumber == magazineNumber
                                                && x.EndDate == null)
                                       .OrderBy(x => x.PlaceNumber)
                                       .ToArray();
    }

    /// <summary>
    /// Получение параметров инструмента.
    /// </summary>
    /// <param name="magazineRecordId">Идентификаторы записей о закреплении инструмента.</param>
    /// <returns>Параметры инструмента, по одной последней записи на каждую запись о закреплении инструмента.</returns>
    [HttpPost("getMagazineToolParams")]
    public ToolParams[] GetToolParams([FromBody] long[] magazineRecordId)
    {
        // An empty id list returns at once, without running a query.
        if (magazineRecordId.Length == 0)
        {
            return Array.Empty<ToolParams>();
        }

        // Groups the rows by record id and keeps the newest row per group. For example, if record
        // 5 has rows at 10:00 and 10:05, only the 10:05 row is returned. A record with no rows
        // adds nothing, so the result can be shorter than the input list, and the query sets no
        // order.
        return toolParamsRepository.Get()
                                   .Where(x => magazineRecordId.Contains(x.MagazineRecordId))
                                   .GroupBy(x => x.MagazineRecordId)
                                   .Select(x => new
                                   {
                                       recId = x.Key,
                                       data = x.OrderByDescending(y => y.Timestamp)
                                               .First(),
                                   })
                                   .Select(x => x.data)
                                   .ToArray();
    }

    /// <summary>
    /// Получение ресурсов режущих кромок инструмента.
    /// </summary>
    /// <param name="magazineRecordId">Идентификаторы записей о закреплении инструмента.</param>
    /// <returns>Ресурсов режущих кромок инструмента.</returns>
    [HttpPost("getMagazineToolEdgeLife")]
    public ToolEdgeLife[] GetToolEdgeLife([FromBody] long[] magazineRecordId)
    {
        // An empty id list returns at once, without running a query.
        if (magazineRecordId.Length == 0)
        {
            return Array.Empty<ToolEdgeLife>();
        }

        // The group key includes MonitoringType as well as record and edge. One edge can therefore
        // return several rows, the newest per monitoring type. For example, edge 1 of record 5
        // with two monitoring types gives two rows. The rows are sorted by record id, then edge
        // number; the order of the monitoring types within one edge is not set.
        return toolEdgeLifeRepository.Get()
                                     .Where(x => magazineRecordId.Contains(x.MagazineRecordId))
                                     .GroupBy(x => new
                                     {
                                         x.MagazineRecordId,
                                         x.EdgeNumber,
                                         x.MonitoringType,
                                     })
                                     .Select(x => new
                                     {
                                         recId = x.Key.MagazineRecordId,
                                         edgeNum = x.Key.EdgeNumber,
                                         data = x.OrderByDescending(y => y.Timestamp)
                                                 .First(),
                                     })
                                     .OrderBy(x => x.recId)
                                     .ThenBy(x => x.edgeNum)
                                     .Select(x => x.data)
                                     .ToArray();
    }

    /// <summary>
    /// Получение параметров режущих кромок инструмента.
    /// </summary>
    /// <param name="magazineRecordId">Идентификаторы записей о закреплении инструмента.</param>
    /// <returns>Параметров режущих кромок инструмента.</returns>
    [HttpPost("getMagazineToolEdgeParameter")]
    public EdgeParamWithPreset[] GetToolEdgeParameter([FromBody] long[] magazineRecordId)
    {
        // An empty id list returns at once, without running a query.
        if (magazineRecordId.Length == 0)
        {
            return Array.Empty<EdgeParamWithPreset>();
        }

        // Keeps the newest edge parameter row per record and edge number, sorted by record then
        // edge. The query is not run yet; it is combined with the joins below and runs at the
        // ToArray that ends the icon join.
        var edgeParams = toolEdgeParamsRepository.Get()
                                                 .Where(x => magazineRecordId.Contains(x.MagazineRecordId))
                                                 .GroupBy(x => new
                                                 {
                                                     x.MagazineRecordId,
                                                     x.EdgeNumber,
                                                 })
                                                 .Select(x => new
                                                 {
                                                     recId = x.Key.MagazineRecordId,
                                                     edgeNum = x.Key.EdgeNumber,
                                                     data = x.OrderByDescending(y => y.Timestamp)
                                                             .First(),
                                                 })
                                                 .OrderBy(x => x.recId)
                                                 .ThenBy(x => x.edgeNum)
                                                 .Select(x => x.data);

        var presets = toolEdgeParametersPresetRepository.Get();
        // A left join, so edge rows with no matching preset id stay in the result and carry no
        // preset.
        var edgeParamsAndPresets = edgeParams.LeftJoin(presets,
                                                       l => l.ToolEdgeParametersPresetId,
                                                       r => r.Id,
                                                       (l, r) => new
                                                       {
                                                           l.MagazineRecordId,
                                                           l.EdgeNumber,
                                                           EdgeParams = l,
                                                           Preset = r,
                                                       });

        var icons = toolEdgeParametersIconRepository.Get();
        // Adds the icon's FileStorageId through the preset's IconId. ToArray runs the whole query,
        // covering edge parameters, presets and icons, in one step.
        var edgeParamsPresetsAndIcons = edgeParamsAndPresets.LeftJoin(icons,
                                                                        l => l.Preset.IconId,
                                                                        r => r.Id,
                                                                        (l, r) => new
                                                                        {
                                                                            l.MagazineRecordId,
                                                                            l.EdgeNumber,
                                                                            l.EdgeParams,
                                                                            l.Preset,
                                                                            IconFileId = r.FileStorageId,
                                                                        })
                                                            .ToArray();
        // Collects each distinct preset id used by the loaded rows. The symbol query below reads
        // parameters only for these presets, and a preset shared by many edges is listed once.
        long[] presetIds = edgeParamsPresetsAndIcons.Where(r => r.Preset is not null)
                                                    .Select(r => r.Preset.Id)
                                                    .Distinct()
                                                    .ToArray();

        // Loads the parameters of those presets only. Each parameter points to one symbol through
        // SymbolId.
        var presetParameters = toolEdgeParameterRepository.Get()
                                                          .Where(p => presetIds.Contains(p.ToolEdgeParametersPresetId));

        var symbols = toolSymbolRepository.Get();

        // An inner join, so a parameter whose SymbolId matches no symbol is dropped. ToArray loads
        // all preset and symbol pairs at once, so the lookup for each row below runs in memory.
        var presetSymbols = presetParameters.Join(symbols,
                                                    l => l.SymbolId,
                                                    r => r.Id,
                                                    (l, r) => new
                                                    {
                                                        ToolEdgeParametersPresetId = l.ToolEdgeParametersPresetId,
                                                        Symbol = r,
                                                    })
                                            .ToArray();

        // Builds one result per loaded edge row. For example, two edges that share preset 7 both
        // get every symbol linked to preset 7. An edge without a preset gets an empty Items array,
        // and its EdgeName is null.
        return edgeParamsPresetsAndIcons
                .Select(r => new EdgeParamWithPreset()
                {
                    MagazineRecordId = r.MagazineRecordId,
                    EdgeNumber = r.EdgeNumber,
                    EdgeType = r.EdgeParams?.EdgeType,
                    EdgeName = r.Preset?.EdgeName,
                    IconFileId = r.IconFileId,
                    JsonParams = r.EdgeParams?.Parameters,
                    Items = r.Preset is not null ?
                                   presetSymbols.Where(s => s.ToolEdgeParametersPresetId == r.Preset.Id)
                                                .Select(s => s.Symbol)
                                                .ToArray() :
                                   Array.Empty<ToolSymbol>(),
                })
                .ToArray();
    }

    #region Режущие кромки

    /// <summary>
    /// Получение параметров коррекций режущих кромок.
    /// </summary>
    /// <param name="correctionsData">Данные для загрузки коррекций.</param>
    /// <returns>Параметры коррекций режущих кромок.</returns>
    [HttpPost("getEdgeCorrectionsParameters")]
    public ToolsParamsInfo GetEdgeCorrectionsParameters([FromBody] CorrectionsDataRequest correctionsData)
    {
        // Invalid input throws ArgumentException before the service is called.
        ValidateCorrectionsDataRequest(correctionsData);

        // The service takes either instance ids or the location filter, as checked by the
        // validation above.
        var res = toolEdgeCorrectorsService.GetEdgeCorrectionsParameters(correctionsData.InstanceIds, correctionsData.LocationDto);

        return res;
    }

    /// <summary>
    /// Загрузка коррекций режущих кромок.
    /// </summary>
    /// <param name="correctionsDataGridRequestOptions">Опции запроса загрузки данных коррекций с помощью таблицы.</param>
    /// <returns>Данные для заполнения таблицы.</returns>
    [HttpPost("loadEdgeCorrectionsData")]
    public ActionResult LoadEdgeCorrectionsData([FromBody] CorrectionsDataGridRequestOptions correctionsDataGridRequestOptions)
    {
        // The correction request sits inside the grid options, so the same validation as in
        // GetEdgeCorrectionsParameters applies.
        var correctionsData = correctionsDataGridRequestOptions.CorrectionsData;
        ValidateCorrectionsDataRequest(correctionsData);

        // The service returns rows typed as object together with their DTO type. PrepareGridResult
        // needs that type to build and apply filters.
        var (data, dtoType) = toolEdgeCorrectorsService.LoadEdgeCorrectionsData(correctionsData.InstanceIds, correctionsData.LocationDto);

        // The request object is also passed as the grid options, so its grid settings control
        // filtering and the total count.
        return PrepareGridResult(data, dtoType, correctionsDataGridRequestOptions);
    }

    /// <summary>
    /// Two modes are allowed. If InstanceIds is null, the selection is by location, and
    /// StartMoment, EndMoment and EquipmentIds must all be set. If InstanceIds is not null, it must
    /// hold at least one id. For example, InstanceIds null with no EndMoment throws "Time interval
    /// is not set.", while an empty InstanceIds array throws "Tools not selected."
    /// </summary>
    private static void ValidateCorrectionsDataRequest(CorrectionsDataRequest correctionsDataRequest)
    {
        if (correctionsDataRequest.InstanceIds == null)
        {
            var locationDto = correctionsDataRequest.LocationDto;
            // Both ends of the interval are checked before the equipment list, so a request
            // missing both reports the time interval first.
            if (locationDto.StartMoment == null || locationDto.EndMoment == null)
                throw new ArgumentException("Time interval is not set.");
            if (locationDto.EquipmentIds == null)
                throw new ArgumentException("Equipment is not selected.");
        }
        else
        {
            if (correctionsDataRequest.InstanceIds.Length == 0)
                throw new ArgumentException("Tools not selected.");
        }
    }

    /// <summary>
    /// With no grid options, the query itself is returned with status 200 and no filtering.
    /// Otherwise the options are turned into filter options for dtoType and applied before the rows
    /// are loaded.
    /// </summary>
    private static ObjectResult PrepareGridResult(IQueryable<object> data, Type dtoType, GridRequestOptions gridOptions)
    {
        if (gridOptions == null)
        {
            return new ObjectResult(data)
            {
                StatusCode = 200
            };
        }

        // The filter options are built for dtoType, because the rows are typed only as object.
        var filterOptions = gridOptions.ToFilterOptions(dtoType);

        // Data holds the rows after all of filterOptions is applied, and ToArray runs that query
        // here.
        var result = new GridRequestResult<object>
        {
            Data = data.Options(dtoType, filterOptions).ToArray()
        };

        // The total count runs a second query, and only when RequireTotalCount is exactly true;
        // null or false leaves TotalCount unset.
        if (gridOptions.RequireTotalCount == true)
        {
            // The count applies only filterOptions.Filter, not the full options used for Data. It
            // counts the rows that match the filter, not just those in Data.
            result.TotalCount = data.Where(dtoType, filterOptions.Filter).Count();
        }

        return new ObjectResult(result)
        {
            StatusCode = 200
        };
    }

    #endregion
}
