/*
 * Serves an authorised HTTP API over machine program data. Its grid endpoints list processing
 * programs by equipment, channel or period, and control programs found by file body or file name.
 * Other endpoints download a stored program file or its error text, and fetch the downloaded
 * program, subprogram or metatags that match an equipment channel and time span. For the active
 * control program grid, the query from controlProgramService is filtered and sorted through field
 * renamers. Each entity is then mapped to a root model, and the entity–model pairs go to a
 * postprocessor that fills extra-field values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using AutoMapper;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.FileManager;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm.Model;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using ControlProgramGridModel = Lanlafen.Aldelin.Host.DORSANEX.ControlProgramGridModel;
using ControlProgramVersionGridModel = Lanlafen.Aldelin.Host.DORSANEX.ControlProgramVersionGridModel;
using FileFormat = Lanlafen.DORSANEX.Contracts.FileFormat;
using FilterOptions = DORSANEX.Core.Grid.FilterOptions;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/dorsanex/[controller]")]
public partial class ProgramController : Controller
{
  private readonly IDatabaseContext dbContext;
  private readonly IProcessingProgramRecordService processingProgramRecordService;
  private readonly ControlProgramAnalyticService controlProgramAnalyticService;
  private readonly ILocalizationService<LocalizationResources> localizer;
  private readonly IExtraFieldsService extraFieldsService;
  private readonly IControlProgramService controlProgramService;

  /// <summary>
  /// Three of the services are null-checked here. dbContext, processingProgramRecordService and
  /// controlProgramService are stored as given, so a null among them surfaces only when an action
  /// uses it.
  /// </summary>
  public ProgramController(
    IDatabaseContext dbContext,
    IProcessingProgramRecordService processingProgramRecordService,
    ControlProgramAnalyticService controlProgramAnalyticService,
    ILocalizationService<LocalizationResources> localizer,
    IExtraFieldsService extraFieldsService,
    IControlProgramService controlProgramService)
  {
    this.dbContext = dbContext;
    this.processingProgramRecordService = processingProgramRecordService;
    this.controlProgramAnalyticService = controlProgramAnalyticService ?? throw new ArgumentNullException(nameof(controlProgramAnalyticService));
    this.localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
    this.extraFieldsService = extraFieldsService ?? throw new ArgumentNullException(nameof(extraFieldsService));
    this.controlProgramService = controlProgramService;
  }

  [HttpPost("getProcessingProgrammByEqipmentRecords")]
  public GridRequestResult<ProcessingProgramForEquipment> GetProcessingProgrammByEqipmentRecords([FromBody] GridRequestOptionsWithEquipmentIdsAndChannel gridOptions)
  {
    // Only the first id that is neither null nor zero is used, and the rest are ignored; for
    // [null, 0, 7, 9] this is 7. A null gridOptions, a null list or no qualifying id passes null
    // on.
    var equipmentIdList = gridOptions?.EquipmentIds?.Where(x => x.HasValue && x != 0).FirstOrDefault();
    return processingProgramRecordService.GetProcessingProgramByEqipmentAndChannelQuery(equipmentIdList, gridOptions?.Channel).ToGridRequestResult<ProcessingProgramForEquipment>(gridOptions);
  }

  [HttpPost("getProcessingProgrammByEqipmentCount")]
  public int GetProcessingProgrammByEqipmentCount([FromBody] GridRequestOptionsWithEquipmentIdsAndChannel gridOptions)
  {
    // Only null entries are skipped here, not zero, so [null, 0, 7] passes 0 to the same query the
    // records endpoint uses.
    var equipmentIdList = gridOptions?.EquipmentIds?.Where(x => x != null).FirstOrDefault();
    return processingProgramRecordService.GetProcessingProgramByEqipmentAndChannelQuery(equipmentIdList, gridOptions?.Channel).GetCount(gridOptions);
  }

  [HttpPost("getProcessingProgrammByEqipmentAndPeriod")]
  public ActionResult GetProcessingProgrammByEqipmentAndPeriod([FromServices] ControlProgramDataService controlProgramDataService, [FromBody] GridRequestOptionsWithEquipmentIdsAndPeriod gridOptions)
  {
    // If either period bound is missing, the response is an empty array with status 200 rather
    // than a grid result.
    if (gridOptions.StartDate == null || gridOptions.EndDate == null)
      return Ok(Array.Empty<string>());

    // Null and zero ids are dropped. A null list stays null, and both null and empty mean no
    // equipment restriction in GetProcessingProgramByEquipmentAndPeriodQuery.
    var equipmentIdList = gridOptions.EquipmentIds?.Where(x => x.HasValue && x != 0).Select(id => id.Value).ToArray();

    // ToList loads the main program values first, so GetProgramName runs in memory. Distinct then
    // collapses runs that share a name, and paging and sorting apply to the distinct names wrapped
    // as objects with a programName property.
    var queryResult = GetProcessingProgramByEquipmentAndPeriodQuery(equipmentIdList, gridOptions.StartDate.Value, gridOptions.EndDate.Value)
      .ToList()
      .AsQueryable()
      .Select(x => controlProgramDataService.GetProgramName(x))
      .Distinct()
      .Select(x => new { programName = x })
      .ToGridRequestResult(gridOptions);

    return Request.CreateResponse(queryResult);
  }

  [HttpGet("downloadProgramFile/{recordId}")]
  [Demand(DORSANEXPermission.ReadProgramText)]
  public ActionResult DownloadProgramFile(long recordId)
  {
    // The id is looked up among downloaded programs first; SingleOrDefault throws if more than one
    // record matches.
    var data = dbContext.Session.Query.All<DownloadProgramRecord>()
        .Where(x => x.Id == recordId)
        .Select(x => new { x.ProgramData, x.ErrorData, x.ProgramName })
        .SingleOrDefault()
      ;
    if (data == null)
    {
      // This falls back to subprogram records with the same id. Aliasing SubProgramName as
      // ProgramName gives both projections the same anonymous type, so one variable can hold
      // either.
      data = dbContext.Session.Query.All<DownloadSubProgramRecord>()
        .Where(x => x.Id == recordId)
        .Select(x => new { x.ProgramData, x.ErrorData, ProgramName = x.SubProgramName })
        .SingleOrDefault();
    }

    // If neither table has the id, the response is an empty body, not a not-found status.
    if (data == null)
      return new EmptyResult();


    byte[] result;
    string fileName;
    // Without program data, the error text is served as UTF-8 and the name loses its directory and
    // extension; "dir/A12.nc" becomes "A12_Error.txt". Missing error data yields an empty file.
    if (data.ProgramData == null)
    {
      result = Encoding.UTF8.GetBytes(data.ErrorData?.Data ?? string.Empty);
      fileName = Path.GetFileNameWithoutExtension(data.ProgramName) + "_Error.txt";
    }
    else
    {
      result = data.ProgramData.Data;
      // GetFileName keeps the extension but drops any directory, so "dir/A12.nc" downloads as
      // "A12.nc".
      fileName = Path.GetFileName(data.ProgramName);
    }

    // The MIME type follows the final name's extension, so error downloads are typed by ".txt".
    var mimeType = MimeTypeHelper.Get(Path.GetExtension(fileName));
    return new FileContentResult(result, mimeType) { FileDownloadName = fileName };
  }

  [HttpPost("getControlProgramsByFileBody/{downloadProgramRecordId}")]
  public ActionResult GetControlProgramsByFileBody(long downloadProgramRecordId, [FromBody] GridRequestOptions gridOptions)
  {
    // Starting from an empty queryable lets id 0 go through the same filtering and counting as a
    // real lookup and give an empty grid.
    var controlProgramsWithProduct = new List<ControlProgramWithProductModel>().AsQueryable();
    if (downloadProgramRecordId != 0)
    {
      var downloadProgramRecord = dbContext.Session.Query.Single<DownloadProgramRecord>(downloadProgramRecordId);
      // A record without stored program data gives an empty grid result without any analysis.
      if (downloadProgramRecord?.ProgramData == null)
        return Request.CreateResponse(HttpStatusCode.OK, new GridRequestResult<ControlProgramWithProductModel>());

      // Results are sorted by control program name before grid options apply, so that is the
      // default order.
      controlProgramsWithProduct = this.controlProgramAnalyticService.GetControlProgramsByFileBody(downloadProgramRecord.ProgramData).OrderBy(x => x.ControlProgram.Name).AsQueryable();
    }

    // ControlProgramsRenamer turns client field names in filters and sorts into property paths of
    // ControlProgramWithProductModel.
    FilterOptions filterOptions = gridOptions.ToFilterOptions(typeof(ControlProgramWithProductModel), ControlProgramsRenamer);
    // If the total count is not requested (null or false), only the optioned rows go back as a
    // plain list; otherwise they are wrapped with TotalCount.
    if (gridOptions.RequireTotalCount == null || !(bool)gridOptions.RequireTotalCount)
    {
      return Request.CreateResponse(HttpStatusCode.OK, controlProgramsWithProduct.Options(filterOptions));
    }

    return Request.CreateResponse(
      HttpStatusCode.OK,
      new GridRequestResult<ControlProgramWithProductModel>
      {
        Data = controlProgramsWithProduct.Options(filterOptions).ToArray(),
        TotalCount = controlProgramsWithProduct.Where(filterOptions.Filter).Count()
      });
  }

  [HttpPost("getControlProgramsByFileName/{*programName}")]
  public ActionResult GetControlProgramsByFileName(string programName, [FromBody] GridRequestOptions gridOptions)
  {
    // The catch-all route parameter lets program names that contain slashes reach this action
    // whole.
    var controlProgramsWithProduct = this.controlProgramAnalyticService.GetControlProgramsByFileName(programName).OrderBy(x => x.ControlProgram.Name).AsQueryable();
    FilterOptions filterOptions = gridOptions.ToFilterOptions(typeof(ControlProgramWithProductModel), ControlProgramsRenamer);

    if (gridOptions.RequireTotalCount == null || !(bool)gridOptions.RequireTotalCount)
    {
      // Unlike the file-body endpoint, enum values here pass through
      // EnumExtensions.GetLocalization.
      return Request.CreateResponse(HttpStatusCode.OK, controlProgramsWithProduct.Options(filterOptions, EnumExtensions.GetLocalization));
    }

    return Request.CreateResponse(
        HttpStatusCode.OK,
        new GridRequestResult<ControlProgramWithProductModel>
        {
          Data = controlProgramsWithProduct.Options(filterOptions, EnumExtensions.GetLocalization).ToArray(),
          TotalCount = controlProgramsWithProduct.Where(filterOptions.Filter).Count()
        })
      ;
  }

  [HttpGet("getControlProgramWithProduct/{equipmentId}/{*programName}")]
  public ControlProgramWithProductModel GetControlProgramWithProduct(long equipmentId, string programName)
  {
    return controlProgramAnalyticService.GetControlProgram(equipmentId, programName);
  }

  [HttpGet("getCurrentProgramDataByEquipment/{equipmentId}/{channel?}")]
  [Demand(DORSANEXPermission.ReadProgramText)]
  public ProgramModel GetCurrentProgramDataByEquipment(long equipmentId, int? channel)
  {
    // Single throws if the equipment id is unknown.
    var equipment = dbContext.Session.Query.All<Equipment>().Single(e => e.Id == equipmentId);
    // With no channel in the route, the equipment's main channel is used.
    var channelId = channel ?? equipment.MainChannel;
    // The newest download by timestamp for the equipment's driver identifier and channel counts as
    // current.
    var downloadProgram = dbContext.Session.Query.All<DownloadProgramRecord>()
      .Where(r => r.DriverIdentifier == equipment.DriverIdentifier && r.ChannelId == channelId)
      .OrderByDescending(x => x.Timestamp)
      .FirstOrDefault();
    if (downloadProgram == null)
      return new ProgramModel(equipmentId, 0, localizer.Translate("programNotFound"), localizer.Translate("programNotFound"), null, string.Empty);

    // The program text is decoded by its stored format, and plain UTF-8 is assumed when no data
    // exists.
    return new ProgramModel(
      equipmentId,
      downloadProgram.Id,
      downloadProgram.ProgramName,
      DorsanexFileManager.GetHumanReadableText(downloadProgram.ProgramData?.Data, downloadProgram.ProgramData?.Format ?? FileFormat.PlainTextUTF8),
      downloadProgram.ProgramData?.Data,
      downloadProgram.ErrorData?.Data);
  }

  [HttpGet("getProgramData/{programRecordId}")]
  [Demand(DORSANEXPermission.ReadProgramText)]
  public ProgramModel GetProgramData(long programRecordId)
  {
    return new ProgramModel(dbContext.Session.Query.All<DownloadProgramRecord>().Single(r => r.Id == programRecordId));
  }

  [HttpPost("getProgramDataByEquipmentAndPeriod/{equipmentId}/{channel}")]
  [Demand(DORSANEXPermission.ReadProgramText)]
  public ProgramModel GetProgramDataByEquipmentAndPeriod(long equipmentId, int channel, [FromBody] DateTimePeriodModel period)
  {
    var equipment = dbContext.Session.Query.All<Equipment>().Single(e => e.Id == equipmentId);
    var driverIdentifier = equipment.DriverIdentifier;
    // The route always carries a channel, so 0 is taken to mean the equipment's main channel.
    if (channel == 0)
      channel = equipment.MainChannel;

    //Поиск программы, загруженной станком
    var end = period.End ?? DateTimeOffset.Now;

    // Timestamps match inclusively at both ends, and the highest Id counts as the latest of
    // several matches.
    var downloadProgram = dbContext.Session.Query.All<DownloadProgramRecord>()
      .Where(r => r.DriverIdentifier == driverIdentifier && r.ChannelId == channel)
      .Where(r => r.Timestamp <= end && r.Timestamp >= period.Start)
      .OrderByDescending(r => r.Id)
      .FirstOrDefault();

    //Если программы, загруженной станком, нет - поиск загружемой в aдаптере  
    if (downloadProgram == null)
    {
      // The fallback takes the first processing run of the same driver whose Number equals the
      // channel and that strictly overlaps the period. With a 10:00–11:00 period, a run from 11:00
      // to 12:00 is excluded because its StartDate is not before end.
      var processingProgram = dbContext.Session.Query.All<ProcessingProgramRecord>()
        .Where(r => r.DriverIdentifier == driverIdentifier && r.Number == channel)
        .FirstOrDefault(r => r.StartDate < end && r.EndDate > period.Start);
      if (processingProgram == null)
        return ProgramModel.CreateNotFound(equipmentId);

      // The window starts one second before the run, so a 10:00:00 run start also accepts a
      // download stamped 09:59:59; a run without an end is taken to last until now.
      var startDate = processingProgram.StartDate.AddSeconds(-1);
      var endDate = processingProgram.EndDate ?? DateTimeOffset.Now;

      downloadProgram = dbContext.Session.Query.All<DownloadProgramRecord>()
        .Where(r => r.DriverIdentifier == driverIdentifier && r.ChannelId == channel)
        .Where(r => r.Timestamp <= endDate && r.Timestamp >= startDate)
        .OrderByDescending(r => r.Id)
        .FirstOrDefault();
    }
    if (downloadProgram == null)
      return ProgramModel.CreateNotFound(equipmentId);

    // The format is computed once, so the decoded text and ProgramTextFormat agree, with plain
    // UTF-8 when there is no data.
    var programTextFormat = downloadProgram.ProgramData?.Format ?? FileFormat.PlainTextUTF8;
    return new ProgramModel()
    {
      DownloadProgramRecordId = downloadProgram.Id,
      ProgramName = downloadProgram.ProgramName,
      ProgramText = DorsanexFileManager.GetHumanReadableText(downloadProgram.ProgramData?.Data, programTextFormat),
      ProgramData = downloadProgram.ProgramData?.Data,
      DownloadError = downloadProgram.ErrorData?.Data,
      ProgramTextFormat = programTextFormat
    };
  }

  [HttpGet("getProgramMetatagsByDownloadProgram/{downloadProgramRecordId}")]
  [Demand(DORSANEXPermission.ReadProgramText)]
  public IEnumerable<MetatagModel> GetProgramMetatagsByDownloadProgram(long downloadProgramRecordId)
  {
    var tab = new[] { "" };
    // Stored metatags for the record are returned when there are any, and parsing runs only when
    // none are stored.
    var metatags = dbContext.Session.Query.All<ProgramMetatagRecord>()
      .Where(mt => mt.Record.Id == downloadProgramRecordId)
      .Select(x => new MetatagModel() { Code = x.Code, Value = x.Value })
      .ToArray();
    if (metatags.Length > 0)
      return metatags;

    // A missing record or missing program data leaves programData null, so null data and plain
    // UTF-8 are passed to the text conversion.
    var programData = dbContext.Session.Query
      .All<DownloadProgramRecord>()
      .Where(record => record.Id == downloadProgramRecordId)
      .Select(record => record.ProgramData)
      .FirstOrDefault();
    var programText = DorsanexFileManager.GetHumanReadableText(programData?.Data, programData?.Format ?? FileFormat.PlainTextUTF8);
    return new MetatagParser(tab).ParseMetatags(programText, true);
  }

  [HttpGet("getSubProgramData/{downloadSubProgramRecordId}")]
  [Demand(DORSANEXPermission.ReadProgramText)]
  public ActionResult<DownloadedSubProgramModel> GetSubProgramData(long downloadSubProgramRecordId)
  {
    // Single throws if no subprogram record has this id.
    return new DownloadedSubProgramModel(dbContext.Session.Query.All<DownloadSubProgramRecord>().Single(r => r.Id == downloadSubProgramRecordId));
  }

  [HttpPost("getSubProgramDataByEquipmentAndPeriod/{equipmentId}/{channel}")]
  [Demand(DORSANEXPermission.ReadProgramText)]
  public ProgramModel GetSubProgramDataByEquipmentAndPeriod(long equipmentId, int channel, [FromBody] DateTimePeriodModel period)
  {
    var equipment = dbContext.Session.Query.All<Equipment>().Single(e => e.Id == equipmentId);
    var driverIdentifier = equipment.DriverIdentifier;
    // As for main programs, channel 0 means the equipment's main channel.
    if (channel == 0)
      channel = equipment.MainChannel;

    //Поиск программы, загруженной станком
    var end = period.End ?? DateTimeOffset.Now;
    // The model is pre-filled with the translated not-found text and returned unchanged when
    // nothing matches; subprograms have no processing-run fallback.
    var programModel = new ProgramModel(equipmentId, localizer.Translate("programNotFound"), localizer.Translate("programNotFound"), null);
    // This takes the first subprogram of the driver and channel whose timestamp falls inclusively
    // within the period.
    var subProgram = dbContext.Session.Query.All<DownloadSubProgramRecord>()
      .Where(r => r.DriverIdentifier == driverIdentifier && r.ChannelId == channel)
      .Where(r => r.Timestamp <= end && r.Timestamp >= period.Start)
      .FirstOrDefault();

    if (subProgram == null)
      return programModel;

    programModel.DownloadProgramRecordId = subProgram.Id;
    programModel.ProgramName = subProgram.SubProgramName;
    // The text is empty when no data is stored; otherwise it is decoded with the subprogram's own
    // format.
    programModel.ProgramText = subProgram.ProgramData != null ? DorsanexFileManager.GetHumanReadableText(subProgram.ProgramData.Data, subProgram.ProgramData.Format) : string.Empty;
    programModel.ProgramData = subProgram.ProgramData?.Data;
    programModel.DownloadError = subProgram.ErrorData?.Data;
    return programModel;
  }

  [HttpPost("updateProgramText")]
  [Demand(DORSANEXPermission.ManageReferenceBooks)]
  public ActionResult UpdateProgramText([FromBody] ProgramTextModel model)
  {
    // This needs the ManageReferenceBooks permission, and the response echoes the version id that
    // was written.
    controlProgramService.UploadProgram(model.ProgramVersionId, model.ProgramText);
    return Request.CreateResponse(HttpStatusCode.OK, model.ProgramVersionId);
  }

  [HttpPost("getActiveControlProgramGridRecords")]
  public GridRequestResult<ControlProgramGridRootModel> GetActiveControlProgramGridRecords([FromBody] GridRequestOptions gridOptions)
  {
    // A null equipment filter asks the service for active control programs of all equipment.
    var gridBaseQuery = controlProgramService.GetActiveControlProgramGridQuery(null);
    // The processor filters and sorts entities through the renamer and maps each to a root model
    // with BuildControlProgramGridModel. The entity–model pairs then go to the postprocessor for
    // extra fields, and enum values are localized.
    return GridRequestProcessor.ToGridRequestResult(
      gridBaseQuery,
      gridOptions,
      BuildControlProgramGridModel,
      ControlProgramWithVersionGridRenamer,
      ControlProgramGridPostprocessorAction,
      EnumExtensions.GetLocalization
    );
  }

  [HttpPost("getActiveControlProgramByEquipmentGridRecords")]
  public GridRequestResult<ControlProgramGridRootModel> GetActiveControlProgramByEquipmentGridRecords([FromBody] GridRequestOptionsWithEquipmentIds gridOptions)
  {
    // A null id list becomes an empty array rather than null, and null entries are dropped before
    // the ids reach the service.
    var equipmentIdList = (gridOptions.EquipmentIds ?? []).Where(x => x.HasValue).Select(x => x.Value).ToArray();
    var gridBaseQuery = controlProgramService.GetActiveControlProgramGridQuery(equipmentIdList);
    return GridRequestProcessor.ToGridRequestResult(
      gridBaseQuery,
      gridOptions,
      BuildControlProgramGridModel,
      ControlProgramWithVersionGridRenamer,
      ControlProgramGridPostprocessorAction,
      EnumExtensions.GetLocalization
    );
  }

  [HttpPost("getActiveControlProgramGridRecordsTotalCount")]
  public int GetActiveControlProgramGridRecordsTotalCount([FromBody] GridRequestOptions gridOptions)
  {
    var gridBaseQuery = controlProgramService.GetActiveControlProgramGridQuery(null);
    // The count uses the same base query and renamer as the records endpoint, so equal options
    // give matching filters.
    return GridRequestProcessor.GetCount(gridBaseQuery, gridOptions, ControlProgramWithVersionGridRenamer);
  }

  private ControlProgramGridRootModel BuildControlProgramGridModel(ControlProgramGridRootEntity rootEntity)
  {
    // A root entity without a version gets a null version model, which the postprocessor relies on
    // when it skips those rows.
    return new ControlProgramGridRootModel()
    {
      ControlProgram = BuildControlProgramGridModel(rootEntity.ControlProgram),
      ControlProgramVersion = rootEntity.ControlProgramVersion == null ? null : BuildControlProgramVersionGridModel(rootEntity.ControlProgramVersion)
    };
  }

  private ControlProgramGridModel BuildControlProgramGridModel(ReferenceBookOfControlPrograms controlProgram)
  {
    // Missing program type, processing type or department map to id -1 and a null name, so the
    // grid always gets a numeric id.
    return new ControlProgramGridModel()
    {
      Id = controlProgram.Id,
      Name = controlProgram.Name,
      ProgramTypeId = controlProgram.ProgramType?.Id ?? -1,
      ProgramTypeName = controlProgram.ProgramType?.Name,
      ProcessingTypeId = controlProgram.ProcessingType?.Id ?? -1,
      ProcessingTypeName = controlProgram.ProcessingType?.Name,
      Category = controlProgram.Category,
      DepartmentId = controlProgram.Department?.Id ?? -1,
      DepartmentName = controlProgram.Department?.Name,
      Comment = controlProgram.Comment,
      Channel = controlProgram.Channel
    };
  }

  private ControlProgramVersionGridModel BuildControlProgramVersionGridModel(VersionOfControlProgram controlProgramVersion)
  {
    // The entity's NumberOfProducts fills the model's NumberOfProduct; the grid renamer maps that
    // name back for filtering.
    return new ControlProgramVersionGridModel()
    {
      Id = controlProgramVersion.Id,
      Name = controlProgramVersion.Name,
      VersionDescription = controlProgramVersion.VersionDescription,
      VersionNumber = controlProgramVersion.VersionNumber,
      VersionStatus = controlProgramVersion.VersionStatus,
      NumberOfProduct = controlProgramVersion.NumberOfProducts,
      FileName = controlProgramVersion.FileName,
      FileFormat = controlProgramVersion.FileFormat
    };
  }

  /// <summary>
  /// Keys are client field paths as sent by the grid and values are entity property paths. Some
  /// differ beyond case: fileName maps to the nested File.FileName and numberOfProduct to
  /// NumberOfProducts.
  /// </summary>
  private readonly Dictionary<string, string> controlProgramWithVersionGridRenamer = new Dictionary<string, string>
  {
    { "controlProgram.name", "ControlProgram.Name" },
    { "controlProgram.programTypeName", "ControlProgram.ProgramType.Name" },
    { "controlProgram.processingTypeName", "ControlProgram.ProcessingType.Name" },
    { "controlProgram.category", "ControlProgram.Category" },
    { "controlProgram.comment", "ControlProgram.Comment" },
    { "controlProgram.departmentName", "ControlProgram.Department.Name" },
    { "controlProgram.channel", "ControlProgram.Channel" },
    { "controlProgramVersion.name", "ControlProgramVersion.Name" },
    { "controlProgramVersion.versionDescription", "ControlProgramVersion.VersionDescription" },
    { "controlProgramVersion.versionNumber", "ControlProgramVersion.VersionNumber" },
    { "controlProgramVersion.versionStatus", "ControlProgramVersion.VersionStatus" },
    { "controlProgramVersion.numberOfProduct", "ControlProgramVersion.NumberOfProducts" },
    { "controlProgramVersion.fileName", "ControlProgramVersion.File.FileName" },
    { "controlProgramVersion.fileFormat", "ControlProgramVersion.FileFormat" }
  };

  private string ControlProgramWithVersionGridRenamer(string fieldName)
  {
    // An exact key match wins. Otherwise only the extra-field prefixes get their case changed, so
    // "controlProgram.extraFields.Color" becomes "ControlProgram.extraFields.Color", and any other
    // name passes unchanged.
    if (controlProgramWithVersionGridRenamer.TryGetValue(fieldName, out var renamed))
      return renamed;

    //extraFields для ControlProgram
    fieldName = fieldName.Replace("controlProgram.extraFields.", "ControlProgram.extraFields.");

    //extraFields для ControlProgramVersion
    fieldName = fieldName.Replace("controlProgramVersion.extraFields.", "ControlProgramVersion.extraFields.");

    return fieldName;
  }

  private void ControlProgramGridPostprocessorAction((ControlProgramGridRootEntity, ControlProgramGridRootModel)[] arg)
  {
    // Extra-field values are filled for the program of every row, but for versions only on rows
    // that have one, because those models are null otherwise.
    extraFieldsService.FillDomainExtraFieldValues(arg.Select(x => (x.Item1.ControlProgram, x.Item2.ControlProgram)));
    extraFieldsService.FillDomainExtraFieldValues(arg.Where(c => c.Item1.ControlProgramVersion != null).Select(x => (x.Item1.ControlProgramVersion, x.Item2.ControlProgramVersion)));
  }

  /// <summary>
  /// Main programs of the processing runs of the given work centres (of all when none is given)
  /// that overlap the period; a run still going has no end date.
  /// </summary>
  private IQueryable<string> GetProcessingProgramByEquipmentAndPeriodQuery(long[] equipmentIds, DateTimeOffset start, DateTimeOffset end)
  {
    // A run overlaps when it starts before the period end and either has no end or ends after the
    // period start.
    var records = dbContext.Session.Query.All<ProcessingProgramRecord>()
      .Where(r => r.StartDate < end && (r.EndDate == null || r.EndDate > start));
    // A null or empty id array applies no equipment restriction.
    if (equipmentIds is { Length: > 0 })
    {
      // Runs are keyed by driver identifier, so ids are first resolved to those; ids without
      // matching equipment drop out, and a list of only unknown ids yields no runs.
      var driverIdentifiers = dbContext.Session.Query.All<Equipment>()
        .Where(e => equipmentIds.Contains(e.Id))
        .Select(e => e.DriverIdentifier)
        .ToArray();
      records = records.Where(r => driverIdentifiers.Contains(r.DriverIdentifier));
    }

    // Duplicates are kept here, and the caller applies Distinct after mapping names.
    return records.Select(r => r.MainProgram);
  }

  private string ControlProgramsRenamer(string name)
  {
    // Product and control program paths get their case adjusted for filters and sorts, and any
    // other name passes through unchanged.
    return name switch
    {
      "controlProgram.name" => "ControlProgram.Name",
      "controlProgram.fileName" => "ControlProgram.FileName",
      "controlProgram.number" => "ControlProgram.Number",
      "controlProgram.numberOfProducts" => "ControlProgram.NumberOfProducts",
      "controlProgram.status" => "ControlProgram.Status",

      "product.name" => "Product.Name",
      "product.code" => "Product.Code",
      "product.category" => "Product.Category",
      "product.number" => "Product.Number",
      "product.status" => "Product.Status",

      _ => name,
    };
  }
}
