/*
 * Authorized downtime reason endpoints in three groups. Allowed-reason lookups and the default
 * reason go through the downtime reason service. Downtime info for a record is read from the
 * session or updated through a separately injected update service. Create, update, delete, list
 * and grid go through the repository. Fixed option lists for status, category and stop class are
 * also served. Reads need no extra permission, while create, update, delete and the next sort
 * order demand ManageReferenceBooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Security;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class DowntimeReasonController : Controller
{
  private readonly IDatabaseContext dbContext;
  private readonly IDowntimeReasonService downtimeReasonService;
  /// <summary>
  /// Backs the single-item, list, create, update, delete and grid endpoints, all typed on the view
  /// and input models.
  /// </summary>
  private readonly IDowntimeReasonRepository<DowntimeReasonViewModel, DowntimeReasonInputModel> repository;
  private readonly ISortOrderGetter sortOrderGetter;
  private readonly IExtraFieldsService extraFieldsService;

  public DowntimeReasonController(
    IDatabaseContext dbContext,
    IDowntimeReasonService downtimeReasonService,
    IExtraFieldsService extraFieldsService,
    IDowntimeReasonRepository<DowntimeReasonViewModel, DowntimeReasonInputModel> repository,
    ISortOrderGetter sortOrderGetter
  )
  {
    this.dbContext = dbContext;
    this.downtimeReasonService = downtimeReasonService;
    this.repository = repository;
    this.sortOrderGetter = sortOrderGetter;
    this.extraFieldsService = extraFieldsService;
  }

  [HttpGet("getDowntimeReasons")]
  public IEnumerable<ReferenceBookReasonsOfDowntimeData> GetDowntimeReasons()
  {
    // The three boolean flags are identical in all three allowed-reason endpoints. Only the
    // equipment filter differs: none here, one id from the route, or many ids from the body.
    return downtimeReasonService.GetAllowedDowntimeReasons(false, false, true);
  }

  [HttpGet("getDowntimeReasonsForEquipment/{equipmentId}")]
  public IEnumerable<ReferenceBookReasonsOfDowntimeData> GetDowntimeReasonsForEquipment(long equipmentId)
  {
    // The single route id is wrapped in a one-element array so the same equipment-filtered
    // overload serves both this endpoint and the work center one.
    return downtimeReasonService.GetAllowedDowntimeReasons(new [] { equipmentId }, false, false, true);
  }

  [HttpPost("downtimeReasonsForWorkCenters")]
  public List<ReferenceBookReasonsOfDowntimeData> GetDowntimeReasonsForWorkCenters([FromBody] long[] equipmentIds)
  {
    // This is a POST only because the id array travels in the request body.
    return downtimeReasonService.GetAllowedDowntimeReasons(equipmentIds, false, false, true);
  }

  [HttpGet("getDefaultReasonId")]
  public long GetDefaultReasonId()
  {
    // Goes through a static lookup on DowntimeReasonService rather than the injected instance, and
    // returns only the Id of the reason defined for SystemDefinedReasonOfDowntime.Default.
    return DowntimeReasonService.GetSystemDefinedReason(SystemDefinedReasonOfDowntime.Default).Id;
  }

  [HttpGet("getFullDowntimeInfo/{recordId}")]
  public FullDowntimeInfoModel GetFullDowntimeInfo(long recordId)
  {
    var query = from record in dbContext.Session.Query.All<DowntimeInfo>()
      where record.Record.Id == recordId
      select record;
    // SingleOrDefault yields null when no downtime info references the record, and throws if more
    // than one does.
    var info = query.SingleOrDefault();
    return info == null
      ? null
      : new FullDowntimeInfoModel(info);
  }

  [HttpPost("updateDowntimeInfo/{recordId}")]
  public Task<DowntimeInfoModel> UpdateDowntimeInfo(long recordId,
    [FromBody] DowntimeInfoModel downtimeInfoModel,
    [FromServices] IDowntimeReasonUpdateService downtimeReasonUpdateService,
    [FromServices] ICurrentUserProvider userProvider,
    CancellationToken cancellationToken)
  {
    // The caller's SID is passed as the editor, and the request's cancellation token flows through
    // so an aborted request can stop the update.
    return downtimeReasonUpdateService.UpdateAsync(recordId, downtimeInfoModel, userProvider.GetCurrentUserSid(), cancellationToken);
  }

  [HttpGet("getDowntimeStatuses")]
  public IEnumerable<SelectItem<long>> GetDowntimeStatuses()
  {
    // Only Ignored and Processed are offered, even if DowntimeStatus defines other members.
    return [
      new SelectItem<long>
      {
        // Id carries the enum's numeric value converted to long, Name carries the display text
        // from GetName, and Enum carries the member name as a string.
        Id = Convert.ToInt64(DowntimeStatus.Ignored),
        Name = DowntimeStatus.Ignored.GetName(),
        Enum = nameof(DowntimeStatus.Ignored)
      },
      new SelectItem<long>
      {
        Id = Convert.ToInt64(DowntimeStatus.Processed),
        Name = DowntimeStatus.Processed.GetName(),
        Enum = nameof(DowntimeStatus.Processed)
      }
    ];
  }

  [HttpGet("getDowntimeCategories")]
  public IEnumerable<SelectItem<long>> GetDowntimeCategories()
  {
    // Offers three categories, built in the same Id, Name and Enum shape as the status list.
    return [
      new SelectItem<long>
      {
        Id = Convert.ToInt64(DowntimeCategory.Undefined),
        Name = DowntimeCategory.Undefined.GetName(),
        Enum = nameof(DowntimeCategory.Undefined)
      },
      new SelectItem<long>
      {
        Id = Convert.ToInt64(DowntimeCategory.Scheduled),
        Name = DowntimeCategory.Scheduled.GetName(),
        Enum = nameof(DowntimeCategory.Scheduled)
      },
      new SelectItem<long>
      {
        Id = Convert.ToInt64(DowntimeCategory.Unscheduled),
        Name = DowntimeCategory.Unscheduled.GetName(),
        Enum = nameof(DowntimeCategory.Unscheduled)
      }
    ];
  }

  [HttpGet("getDowntimeStopClasses")]
  public IEnumerable<SelectItem<long>> GetDowntimeStopClasses()
  {
    // Offers ten stop classes in a fixed order, built the same way as the lists above.
    return [
      new SelectItem<long>
      {
        Id = Convert.ToInt64(DowntimeStopClass.None),
        Name = DowntimeStopClass.None.GetName(),
        Enum = nameof(DowntimeStopClass.None)
      },
      new SelectItem<long>
      {
        Id = Convert.ToInt64(DowntimeStopClass.Complete),
        Name = DowntimeStopClass.Complete.GetName(),
        Enum = nameof(DowntimeStopClass.Complete)
      },
      new SelectItem<long>
      {
        Id = Convert.ToInt64(DowntimeStopClass.ManualStop),
        Name = DowntimeStopClass.ManualStop.GetName(),
        Enum = nameof(DowntimeStopClass.ManualStop)
      },
      new SelectItem<long>
      {
        Id = Convert.ToInt64(DowntimeStopClass.Alarm),
        Name = DowntimeStopClass.Alarm.GetName(),
        Enum = nameof(DowntimeStopClass.Alarm)
      },
      new SelectItem<long>
      {
        Id = Convert.ToInt64(DowntimeStopClass.SingleBlock),
        Name = DowntimeStopClass.SingleBlock.GetName(),
        Enum = nameof(DowntimeStopClass.SingleBlock)
      },
      new SelectItem<long>
      {
        Id = Convert.ToInt64(DowntimeStopClass.ActiveM00M01),
        Name = DowntimeStopClass.ActiveM00M01.GetName(),
        Enum = nameof(DowntimeStopClass.ActiveM00M01)
      },
      new SelectItem<long>
      {
        Id = Convert.ToInt64(DowntimeStopClass.Reset),
        Name = DowntimeStopClass.Reset.GetName(),
        Enum = nameof(DowntimeStopClass.Reset)
      },
      new SelectItem<long>
      {
        Id = Convert.ToInt64(DowntimeStopClass.EmergencyStop),
        Name = DowntimeStopClass.EmergencyStop.GetName(),
        Enum = nameof(DowntimeStopClass.EmergencyStop)
      },
      new SelectItem<long>
      {
        Id = Convert.ToInt64(DowntimeStopClass.FeedOverride0),
        Name = DowntimeStopClass.FeedOverride0.GetName(),
        Enum = nameof(DowntimeStopClass.FeedOverride0)
      },
      new SelectItem<long>
      {
        Id = Convert.ToInt64(DowntimeStopClass.Interrupted),
        Name = DowntimeStopClass.Interrupted.GetName(),
        Enum = nameof(DowntimeStopClass.Interrupted)
      }
    ];
  }

  [HttpGet("{id}/get")]
  public DowntimeReasonViewModel Get(long id)
  {
    return repository.Get(id);
  }

  [HttpGet("list")]
  public IEnumerable<DowntimeReasonViewModel> GetList()
  {
    // The repository result is materialized here, before it is handed back as the response.
    return repository.Get().ToArray();
  }

  [HttpPost("create")]
  [Demand(DORSANEXPermission.ManageReferenceBooks)]
  public DowntimeReasonViewModel Create([FromBody] DowntimeReasonInputModel model)
  {
    // The repository returns the view model of the created reason, which becomes the response.
    return repository.Add(model);
  }

  [HttpPost("update")]
  [Demand(DORSANEXPermission.ManageReferenceBooks)]
  public DowntimeReasonViewModel Update([FromBody] DowntimeReasonInputModel model)
  {
    return repository.Update(model);
  }

  [HttpPost("{id}/delete")]
  [Demand(DORSANEXPermission.ManageReferenceBooks)]
  public void Delete(long id)
  {
    repository.Delete(id);
  }

  [HttpGet("extraFieldSchema")]
  public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
  {
    // Uses the shared schema helper, scoped to the DowntimeReason owner type.
    return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.DowntimeReason);
  }

  [HttpPost("grid")]
  public GridRequestResult<DowntimeReasonViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
  {
    // The repository applies the posted grid options and receives the camel-case renamer for field
    // names.
    return repository.GetGrid(gridRequestOptions, GridRequestProcessor.CamelCaseRenamer);
  }

  [HttpGet("nextSortOrder")]
  [Demand(DORSANEXPermission.ManageReferenceBooks)]
  public int GetNextSortOrder()
  {
    // The next sort order is computed over ReferenceBookReasonsOfDowntime, and like the write
    // endpoints it requires ManageReferenceBooks.
    return sortOrderGetter.GetNextSortOrder<ReferenceBookReasonsOfDowntime>();
  }
}
