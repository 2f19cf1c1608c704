/*
 * Declares the filter for querying work center states split by shifts, and the row shape of its
 * result.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class WorkCenterStatesByShiftsFilter
  {
    public DateTimeOffset DateTimeFrom { get; set; }
    public DateTimeOffset DateTimeUntil { get; set; }
    /// <summary>
    /// The id and state arrays start empty and Shifts starts as ShiftsFilter.Empty, so an unset
    /// filter property is not null unless a caller assigns null.
    /// </summary>
    public long[] WorkCenterIds { get; set; } = Array.Empty<long>();
    public long[] DepartmentIds { get; set; } = Array.Empty<long>();
    public ShiftsFilter Shifts { get; set; } = ShiftsFilter.Empty;
    public MachineStateType[] MachineStateTypes { get; set; } = Array.Empty<MachineStateType>();
  }
  
  public class WorkCenterStatesByShiftsResult
  {
    public long WorkCenterId { get; set; }
    
    public string WorkCenterName { get; set; }
    public string ShiftName { get; set; }
    /// <summary>
    /// The period dates and StateEndDate are nullable, so consumers must handle rows that lack
    /// them.
    /// </summary>
    public DateTimeOffset? PeriodStartDate { get; set; } 
    public DateTimeOffset? PeriodEndDate { get; set; }
    
    public MachineStateType MachineStateType { get; set; }
    public DateTimeOffset StateStartDate { get; set; }
    public DateTimeOffset? StateEndDate { get; set; }
    public string DowntimeReasonName { get; set; }
    
    public string DowntimeReasonUserName { get; set; }
    public string DowntimeReasonUserSID { get; set; }
    public string DowntimeReasonComment { get; set; }
  }
}
