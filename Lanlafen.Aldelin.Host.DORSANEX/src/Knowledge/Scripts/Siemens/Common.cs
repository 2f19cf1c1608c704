/*
 * Holds the in-memory templates for reading controller data: snapshot templates hold named read
 * addresses, state templates list raw item names and either indicator names or an event entity
 * with its fields, and driver states pair one state template with one snapshot and one device. The
 * predefined state templates are shared static fields, filled once by the static constructor
 * before first use of the class. The helper turns a data-block number and an address into the
 * address text that each driver type expects, one method per data width.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.Scripts.Siemens;

/// <summary>
/// Named set of read addresses for a driver: it is polled every ReadPeriod and a read gives up
/// after ReadTimeout; Items maps keys to address strings.
/// </summary>
public class SnapshotTemplate(string name, string addon = "")
{
  /// <summary>
  /// A new random Guid per instance, so two templates with equal names still have different Ids.
  /// </summary>
  public readonly Guid Id = Guid.NewGuid();
  /// <summary>
  /// Name can be reassigned, while Addon is fixed at construction and is the empty string when not
  /// given.
  /// </summary>
  public string Name = name;
  public readonly string Addon = addon;
  /// <summary>
  /// Both timings are public fields, so callers can change them after construction; by default a
  /// read runs each second and times out after ten.
  /// </summary>
  public TimeSpan ReadPeriod = TimeSpan.FromSeconds(1);
  public TimeSpan ReadTimeout = TimeSpan.FromSeconds(10);

  /// <summary>
  /// Only the reference is readonly; entries can still be added or removed, and Dictionary keys are
  /// unique, so Add throws on a repeated key while the indexer overwrites it.
  /// </summary>
  public readonly Dictionary<string, string> Items = new();
}

/// <summary>
/// Describes one monitored state: Items are its raw values, and it either feeds indicators
/// (IndicatorNames) or creates events of type EntityName with EntityFields.
/// </summary>
public class StateTemplate
{
  public readonly Guid Id;
  public string Name;
  /// <summary>
  /// A params array passed in as an existing array is stored by reference, so changes to that array
  /// show through Items.
  /// </summary>
  public readonly string[] Items;
  /// <summary>
  /// These four fields stay null unless an initializer sets them; each predefined template sets
  /// either IndicatorNames or EntityName with EntityFields, never both.
  /// </summary>
  public string[] IndicatorNames;
  public string EntityName;
  public string[] EntityFields;

  /// <summary>
  /// Called with no items, Items is an empty array, so a SimpleDriverState built on it gets
  /// zero-length per-item arrays.
  /// </summary>
  public StateTemplate(string name, params string[] items)
  {
    Id = Guid.NewGuid();
    Name = name;
    Items = items;
  }

  /// <summary>
  /// Public mutable statics: reassigning one changes what every later reader of that field sees.
  /// </summary>
  public static StateTemplate AxisLoad;
  public static StateTemplate AxisPosition;
  public static StateTemplate FeedRate;
  public static StateTemplate FeedRateOverrider;
  public static StateTemplate RapidTraverseOverride;
  public static StateTemplate SpindleLoad;
  public static StateTemplate SpindleOverride;
  public static StateTemplate SpindleSpeed;
  public static StateTemplate MachineStatistics;
  public static StateTemplate CurrentFrame;
  public static StateTemplate MachineMode;
  public static StateTemplate NCProgram;
  public static StateTemplate NCSubProgram;
  public static StateTemplate MachineState;
  public static StateTemplate Messages;
  public static StateTemplate ActiveTool;
  public static StateTemplate Magazine;
  public static StateTemplate MagazinePlace;

  /// <summary>
  /// Shared predefined templates; each one gets a new Guid per process, so the Id values differ
  /// between runs.
  /// </summary>
  static StateTemplate()
  {
    // The {0} in indicator names is a placeholder for a format argument, here one formatted value
    // per indicator.
    AxisLoad = new StateTemplate("Axis load", "Axis load, %", "High load?")
               {
                 IndicatorNames =
                 [
                   "Axis load {0}, %"
                 ]
               };
    AxisPosition = new StateTemplate("Axis position", "position")
                   {
                     IndicatorNames =
                     [
                       "Axis position {0}"
                     ]
                   };
    FeedRate = new StateTemplate("Actual feed rate(F)", "Actual feed rate(F)")
               {
                 IndicatorNames =
                 [
                   "Feedrate {0}, mm/min"
                 ]
               };
    FeedRateOverrider = new StateTemplate("Feedrate override", "Feedrate override, %")
                        {
                          IndicatorNames =
                          [
                            "Feedrate override {0}, %"
                          ]
                        };
    RapidTraverseOverride = new StateTemplate("Rapid traverse override", "Rapid traverse override, %")
                            {
                              IndicatorNames =
                              [
                                "Rapid traverse override {0}, %"
                              ]
                            };
    // Indicator count need not equal item count: this template, like AxisLoad, has two items but a
    // single indicator name.
    SpindleLoad = new StateTemplate("Spindle load", "Spindle load meter data", "High load?")
                  {
                    IndicatorNames =
                    [
                      "Spindle load {0}, %"
                    ]
                  };
    SpindleOverride = new StateTemplate("Spindle override", "Spindle speed override, %")
                      {
                        IndicatorNames =
                        [
                          "Spindle override {0}, %"
                        ]
                      };
    SpindleSpeed = new StateTemplate("Spindle speed", "Actual spindle speed")
                   {
                     IndicatorNames =
                     [
                       "Spindle speed {0}, rpm"
                     ]
                   };
    // EntityFields follow Items by position: "Total number of machined parts" maps to
    // TotalNumberOfMachinedParts, and so on for the four fields.
    MachineStatistics = new StateTemplate("Machine statistics", "Total number of machined parts", "Power-on period",
                                          "Automatic operation time", "Cutting time")
                        {
                          EntityName = "MachineStatisticsEvent",
                          EntityFields =
                          [
                            "TotalNumberOfMachinedParts", "PowerOnPeriod", "AutomaticOperationTime", "CuttingTime"
                          ]
                        };
    // Two items and two indicator names, the same counts as ActiveTool below.
    CurrentFrame = new StateTemplate("Current Frame", "Frame Number", "Frame Text")
                   {
                     IndicatorNames =
                     [
                       "Current frame number {0}", "Current frame text {0}"
                     ]
                   };
    // Single-item event templates such as this one have exactly one entity field.
    MachineMode = new StateTemplate("Machine mode", "Machine mode")
                  {
                    EntityName = "MachineModeEvent", EntityFields = ["Mode"]
                  };
    // Two items matched by two entity fields, MainProgram and Status.
    NCProgram = new StateTemplate("NC program", "Main program", "Status")
                {
                  EntityName = "NCProgramEvent", EntityFields = ["MainProgram", "Status"]
                };
    NCSubProgram = new StateTemplate("NC sub program", "Sub program")
                   {
                     EntityName = "NCSubProgramEvent", EntityFields = ["SubProgram"]
                   };
    MachineState = new StateTemplate("Machine state", "Machine state")
                   {
                     EntityName = "MachineStateEvent", EntityFields = ["Type"]
                   };
    Messages = new StateTemplate("Messages", "Messages")
               {
                 EntityName = "MessageEvent", EntityFields = ["Messages"]
               };
    // Its name is written without a space, unlike most other templates, and its items are TNum and
    // Ident.
    ActiveTool = new StateTemplate("ActiveTool", "TNum", "Ident")
                 {
                   IndicatorNames =
                   [
                     "Tool number {0}", "Tool identifier {0}"
                   ]
                 };
    // Magazine and MagazinePlace define neither indicators nor entity fields.
    Magazine = new StateTemplate("Magazine", "Magazine");
    // MagazinePlace reads a single item, Tool.
    MagazinePlace = new StateTemplate("MagazinePlace", "Tool");
  }
}

/// <summary>
/// Binds a state template to a snapshot and a device; the per-item arrays have exactly one slot per
/// template item.
/// </summary>
public class SimpleDriverState
{
  public readonly Guid Id;
  public readonly StateTemplate StateTemplate;
  public readonly SnapshotTemplate Snapshot;
  /// <summary>
  /// Unlike the three arrays below, SnapshotFields is not allocated by the constructor and stays
  /// null until assigned.
  /// </summary>
  public string[] SnapshotFields;
  public string[] Transforms;
  public string[] FormulaPrefix;
  public string[] FormulaSuffix;

  /// <summary>
  /// Device is fixed for the life of the state, as are the template and the snapshot.
  /// </summary>
  public readonly T4DeviceData Device;

  public SimpleDriverState(StateTemplate stateTemplate, SnapshotTemplate snapshot, T4DeviceData device)
  {
    Id = Guid.NewGuid();
    StateTemplate = stateTemplate;
    Snapshot = snapshot;
    Device = device;
    // Sized from stateTemplate.Items, so index i in these arrays always refers to item i; a null
    // template throws here.
    Transforms = new string[stateTemplate.Items.Length];
    FormulaPrefix = new string[stateTemplate.Items.Length];
    FormulaSuffix = new string[stateTemplate.Items.Length];
  }
}

/// <summary>
/// Builds PLC data-block address strings in the syntax each driver type expects, for example block
/// 10, byte "4" gives "/Plc/DB10.DBB4" by default.
/// </summary>
public static class SiemensTemplateHelper
{
  /// <summary>
  /// Only the OkumaDock case rewrites dots in addr as commas: block 5 with addr "2.3" gives
  /// indexRange="5,2,3", while the default gives "/Plc/DB5.DBX2.3". The first case's text holds
  /// escaped quotes that close one value and add type and valueType attributes, so it forms valid
  /// attribute text only inside an enclosing pair of quotes.
  /// </summary>
  public static string GenerateDatablockBit(DorsanexDriverType dt, int block, string addr)
  {
    return dt switch
           {
             DorsanexDriverType.Fanuc              => $"/PLC/DATABLOCK/Bit[c{block},{addr}]\" type=\"SiemensUserDefined\" valueType=\"Bool",
             DorsanexDriverType.MazakDock          => $"/Plc/DB{block}X {addr}",
             DorsanexDriverType.OkumaDock          => $"nodeRoute=\"PLC/AS/DB/bit\" indexRange=\"{block},{addr.Replace('.', ',')}\"",
             _                                => $"/Plc/DB{block}.DBX{addr}"
           };
  }

  /// <summary>
  /// Here addr is inserted unchanged in every case; block 10 with addr "4" gives "/Plc/DB10B 4" in
  /// the space-separated MazakDock form.
  /// </summary>
  public static string GenerateDatablockByte(DorsanexDriverType dt, int block, string addr)
  {
    return dt switch
           {
             DorsanexDriverType.Fanuc              => $"/PLC/DATABLOCK/Byte[c{block},{addr}]\" type=\"SiemensUserDefined\" valueType=\"Byte",
             DorsanexDriverType.MazakDock          => $"/Plc/DB{block}B {addr}",
             DorsanexDriverType.OkumaDock          => $"nodeRoute=\"PLC/AS/DB/byte\" indexRange=\"{block},{addr}\"",
             _                                => $"/Plc/DB{block}.DBB{addr}"
           };
  }

  /// <summary>
  /// Same layout as the byte method, with W in the path, word in the node route and Short as the
  /// first case's valueType.
  /// </summary>
  public static string GenerateDatablockWord(DorsanexDriverType dt, int block, string addr)
  {
    return dt switch
           {
             DorsanexDriverType.Fanuc              => $"/PLC/DATABLOCK/Word[c{block},{addr}]\" type=\"SiemensUserDefined\" valueType=\"Short",
             DorsanexDriverType.MazakDock          => $"/Plc/DB{block}W {addr}",
             DorsanexDriverType.OkumaDock          => $"nodeRoute=\"PLC/AS/DB/word\" indexRange=\"{block},{addr}\"",
             _                                => $"/Plc/DB{block}.DBW{addr}"
           };
  }

  /// <summary>
  /// Doubleword form: D in the path, dword in the node route and Int as the first case's valueType;
  /// any driver type not listed gets the default DBD form.
  /// </summary>
  public static string GenerateDatablockDWord(DorsanexDriverType dt, int block, string addr)
  {
    return dt switch
           {
             DorsanexDriverType.Fanuc              => $"/PLC/DATABLOCK/DWord[c{block},{addr}]\" type=\"SiemensUserDefined\" valueType=\"Int",
             DorsanexDriverType.MazakDock          => $"/Plc/DB{block}D {addr}",
             DorsanexDriverType.OkumaDock          => $"nodeRoute=\"PLC/AS/DB/dword\" indexRange=\"{block},{addr}\"",
             _                                => $"/Plc/DB{block}.DBD{addr}"
           };
  }
}
