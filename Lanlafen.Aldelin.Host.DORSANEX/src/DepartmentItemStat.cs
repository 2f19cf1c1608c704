/*
 * Builds flat statistic rows for a department tree: folder rows for departments and leaf rows for
 * equipment, each holding one value per state in Stat. The private constructor means rows can only
 * be made through the static factories. Get copies the incoming state array, while GetInPeriod
 * keeps the caller's array, so later writes to that array show through the row.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DepartmentItemStat
{
  public long Id { get; set; }

  public bool IsFolder { get; set; }

  public string Name { get; set; }

  public long InThisState { get; set; }

  public string Programm { get; set; }

  public int Channel { get; set; }

  public int ErrorCount { get; set; }

  public double[] Stat;

  private DepartmentItemStat()
  {
  }
  
  public static DepartmentItemStat Get(IdNameModel department, EquipmentStates states)
  {
    // The copy keeps the row unaffected by later changes to states.States; an empty States gives
    // an empty Stat.
    var stat = new double[states.States.Length];
    Array.Copy(states.States, stat, states.States.Length);
    return new DepartmentItemStat {
      Id = department.Id,
      IsFolder = true,
      Name = department.Name,
      Stat = stat,
      Programm = string.Empty,
      ErrorCount = 0,
    };
  }

  public static DepartmentItemStat Get(EquipmentThinModel equipment, EquipmentStates states,
    NCProgramState programState, int errorsCount)
  {
    var stat = new double[states.States.Length];
    Array.Copy(states.States, stat, states.States.Length);

    // Without a program state, Channel falls back to 0 and Programm is null, whereas folder rows
    // and GetInPeriod rows use an empty string.
    return new DepartmentItemStat {
      Id = equipment.Id,
      IsFolder = false,
      Name = equipment.Name,
      Stat = stat,
      InThisState = states.PeriodDuration,
      Channel = programState?.Number ?? 0,
      Programm = programState?.ProgramName,
      ErrorCount = errorsCount,
    };
  }

  public static DepartmentItemStat GetInPeriod(Host.DORSANEX.DORSANEXDepartment department, double[] states)
  {
    // Stat refers to the same array that was passed in, so no copy is made here.
    return new DepartmentItemStat {
      Id = department.Id,
      IsFolder = true,
      Name = department.Name,
      Stat = states,
      Programm = string.Empty,
      ErrorCount = 0,
    };
  }

  public static DepartmentItemStat GetInPeriod(Host.DORSANEX.Equipment equipment, double[] states)
  {
    return new DepartmentItemStat {
      Id = equipment.Id,
      IsFolder = false,
      Name = equipment.Name,
      Stat = states,
      Programm = string.Empty,
      ErrorCount = 0,
    };
  }
}
