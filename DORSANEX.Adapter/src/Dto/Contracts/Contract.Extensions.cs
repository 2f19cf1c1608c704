/*
 * Adds composable IQueryable filters: open-record filters that keep rows whose EndDate is null,
 * and generic driver and channel filters for any type exposing DriverId or Channel. Each returns
 * the narrowed query without running it, so callers can chain filters before enumerating.
 */
using System;
using System.Linq;

namespace DORSANEX.Adapter.Dto.Contracts
{
  public static class ContractsExtensions
  {
    /// <summary>
    /// A record with no EndDate counts as still open; once EndDate is set, the record drops out of
    /// this query.
    /// </summary>
    public static IQueryable<MachineStateDto> Unfinished(this IQueryable<MachineStateDto> query)
    {
      return query.Where(x => x.EndDate == null);
    }

    public static IQueryable<SubProgramRecordDto> Unfinished(this IQueryable<SubProgramRecordDto> query)
    {
      return query.Where(x => x.EndDate == null);
    }

    public static IQueryable<ProcessingProgramRecordDto> Unfinished(this IQueryable<ProcessingProgramRecordDto> query)
    {
      return query.Where(x => x.EndDate == null);
    }

    public static IQueryable<MachineModeRecordDto> Unfinished(this IQueryable<MachineModeRecordDto> query)
    {
      return query.Where(x => x.EndDate == null);
    }

    public static IQueryable<EquipmentStateDto> Unfinished(this IQueryable<EquipmentStateDto> query)
    {
      return query.Where(x => x.EndDate == null);
    }

    public static IQueryable<MessageEventDto> Unfinished(this IQueryable<MessageEventDto> query)
    {
      return query.Where(x => x.EndDate == null);
    }

    public static IQueryable<TContractOwner> ByDrivers<TContractOwner>(
      this IQueryable<TContractOwner> query,
      Guid[] drivers)
      where TContractOwner : IDriverOwner
    {
      // An empty drivers array matches no rows, because Contains is false for every DriverId.
      return query.Where(x => drivers.Contains(x.DriverId));
    }

    public static IQueryable<TContractOwner> ByDriver<TContractOwner>(
      this IQueryable<TContractOwner> query,
      Guid driver)
      where TContractOwner : IDriverOwner
    {
      return query.Where(x => x.DriverId == driver);
    }

    public static IQueryable<TContractOwner> ByChannel<TContractOwner>(
      this IQueryable<TContractOwner> query,
      int channel)
      where TContractOwner : IChannelOwner
    {
      // Filters compose, so chaining ByDriver and ByChannel on a type that implements both owner
      // interfaces keeps only rows that match both.
      return query.Where(x => x.Channel == channel);
    }
  }
}
