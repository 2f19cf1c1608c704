/*
 * Builds the indicator validation journal without the shared base pipeline. It resolves the driver
 * identifiers of the visible work centers, selects trigger-channel records that ended inside the
 * range, and inner-joins them with indicator, control program version, subprogram, parameter set
 * and threshold descriptors. Grid filtering, counting and the other grid options run on the joined
 * query. The final projection to grid models runs in memory, where each row also looks up its work
 * center through the equipment service.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorValidationRecordJournalService(
    IDatabaseContext dbContext,
    IEquipmentDataService equipmentDataService
    ) : IBaseJournalService<IndicatorValidationRecordJournalGridModel>
{
    private readonly IDatabaseContext dbContext = dbContext;

    private readonly IEquipmentDataService equipmentDataService = equipmentDataService;

    /// <summary>
    /// Null or empty ids select every available work center. Only the Ids are returned, and the
    /// caller fetches the equipment again to read driver identifiers.
    /// </summary>
    private long[] GetWorkCenterIds(long[] workCenterIds)
    {
        var workCenters = (workCenterIds is not null && workCenterIds.Length != 0
            ? this.equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds)
            : this.equipmentDataService.GetAvailableEquipments<EquipmentThinModel>()).ToArray();
        return workCenters.Select(workCenter => workCenter.Id).ToArray();
    }

    public GridRequestResult<IndicatorValidationRecordJournalGridModel> GetJournalData(JournalFilter filter)
    {
        var workCenterIds = this.GetWorkCenterIds(filter.ItemIds);
        // Turns the resolved Ids into driver identifiers, because records are matched by driver
        // rather than by work center Id.
        var driverIdentifiers = this.equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds)
            .Select(workCenter => workCenter.DriverIdentifier).ToArray();

        // Records with a null EndDate are excluded, and both ends of the range are inclusive.
        // Every join is inner, so a record lacking any matching descriptor is dropped; the version
        // join requires both the program identifier and the version to match. The threshold join
        // matches on driver identifier alone, so a record appears once per threshold descriptor of
        // its driver.
        var dbQueryable = this.dbContext.Session.Query.All<IndicatorValidationRecord>()
          .Where(r => r.Channel == DorsanexChannel.Trigger)
          .Where(r => driverIdentifiers.Contains(r.DriverIdentifier))
          .Where(r => r.EndDate != null && r.EndDate >= filter.DateTimeFrom && r.EndDate <= filter.DateTimeUntil)
          .Join(
              this.dbContext.Session.Query.All<IndicatorDescriptor>().Select(x => new
              {
                  x.Identifier,
                  Value = new IdNameModel() { Id = x.Id, Name = x.Name }
              }),
              x => x.IndicatorIdentifier,
              x => x.Identifier,
              (x, y) => new { Source = x, y.Value }
          )
          .Join(
              this.dbContext.Session.Query.All<ControlProgramVersion>().Select(x => new
              {
                  x.ControlProgramIdentifier,
                  x.VersionEquals,
                  Value = new IdNameModel() { Id = x.Id, Name = x.Name }
              }),
              x => new { x.Source.ControlProgramIdentifier, x.Source.ControlProgramVersion },
              x => new { x.ControlProgramIdentifier, ControlProgramVersion = x.VersionEquals },
              (x, y) => new { x.Source, x.Value, Version = y.Value }
          )
          .Join(
              this.dbContext.Session.Query.All<SubprogramDescriptor>().Select(x => new
              {
                  x.Identifier,
                  Value = new IdNameModel() { Id = x.Id, Name = x.Name }
              }),
              x => x.Source.SubprogramIdentifier,
              x => x.Identifier,
              (x, y) => new { x.Source, Subprogram = y.Value, x.Value, x.Version }
          )
          .Join(
              this.dbContext.Session.Query.All<ParameterSetDescriptor>().Select(x => new
              {
                  x.Identifier,
                  Value = new IdNameModel() { Id = x.Id, Name = x.Name }
              }),
              x => x.Source.ParameterSetIdentifier,
              x => x.Identifier,
              (x, y) => new { x.Source, x.Subprogram, x.Value, x.Version, Parameter = y.Value }
          )
          .Join(
              this.dbContext.Session.Query.All<ThresholdDescriptor>(),
              x => x.Source.DriverIdentifier,
              x => x.DriverIdentifier,
              (x, y) => new { x.Source, x.Parameter, x.Subprogram, x.Value, x.Version, Threshold = y }
          );

        // The filter is built without a view model type and is applied to the joined query shape.
        // It stays null when no grid options were sent.
        var filterValue = filter.GridOptions?.ToFilterOptions();
        var filterExpression = filterValue?.Filter;

        // The total is counted with only the filter, in a separate query, so it covers every
        // filtered row regardless of the other grid options.
        int? modelCount = filter.GridOptions?.RequireTotalCount is true
            ? dbQueryable.Where(filterExpression).Count()
            : null;

        // AsEnumerable moves evaluation into memory after the grid options. The projection
        // therefore runs only over the rows the options return, including one GetEquipment call
        // per row. A descriptor whose Id is null yields a null reference instead of an
        // IdNameModel.
        var modelData = dbQueryable
            .Options(filterValue)
            .AsEnumerable()
            .Select(item => new IndicatorValidationRecordJournalGridModel
            {
                Id = item.Source.Id,
                DriverIdentifier = item.Source.DriverIdentifier,
                Channel = item.Source.Channel,
                StartDate = item.Source.StartDate,
                EndDate = item.Source.EndDate,
                Duration = item.Source.Duration,
                ProgramRecordId = item.Source.ProgramRecordId,
                SubprogramRecordId = item.Source.SubprogramRecordId,
                ThresholdValue = item.Source.ThresholdValue,
                ThresholdDescriptor = item.Threshold.Id == null ? null : new()
                {
                    Id = (long)item.Threshold.Id,
                    Name = item.Threshold.Name
                },
                Indicator = item.Value.Id == null ? null : new()
                {
                    Id = (long)item.Value.Id,
                    Name = item.Value.Name
                },
                WorkCenter = equipmentDataService.GetEquipment(e => e.DriverIdentifier == item.Source.DriverIdentifier) is { } workCenter
                    ? new IdNameModel()
                    {
                        Id = workCenter.Id,
                        Name = workCenter.Name
                    }
                    : null,
                ControlProgramVersion = item.Version.Id == null ? null : new()
                {
                    Id = (long)item.Version.Id,
                    Name = item.Version.Name
                },
                Subprogram = item.Subprogram.Id == null ? null : new()
                {
                    Id = (long)item.Subprogram.Id,
                    Name = item.Subprogram.Name
                },
                ParameterSet = null,
                Parameter = item.Parameter.Id == null ? null : new()
                {
                    Id = (long)item.Parameter.Id,
                    Name = item.Parameter.Name
                }
            }).ToArray();

        return new(modelData, modelCount);
    }
}
