/*
 * Builds an in-memory description of a virtual driver from a DriverInfo device tree. Generate
 * walks the root's magazine and machine children and adds one Snapshot per data channel, each
 * holding DriverState entries that name the fields to read. The private constructor fills States
 * with one descriptor per state name, giving its group, device class, optional Storage entity and
 * display Indicators. Every DriverState name used in Generate matches a key in States. Magazine
 * places also carry C# script text whose constValue placeholders are filled per place by
 * DriverStateScript.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Instances are only created through Generate, so Snapshots and States are never null and
	/// DriverId is fixed for the object's lifetime.
	/// </summary>
	public class VirtualDriverTemplate
	{
		/// <summary>
		/// Filled in order by Generate: all magazine snapshots first, then the snapshots of each
		/// machine in device-tree order.
		/// </summary>
		public List<Snapshot> Snapshots { get; private set; }
		/// <summary>
		/// Keyed by state name; a DriverState or DriverStateScript finds its descriptor by using
		/// the same string as its Name.
		/// </summary>
		public Dictionary<string, State> States { get; private set; }
		/// <summary>
		/// Set to a fresh random Guid in the constructor, so two generated templates never share an
		/// id, even for the same DriverInfo.
		/// </summary>
		public Guid DriverId { get; private set; }

		/// <summary>
		/// Only direct children of info.Root are looked at, and only those of class Magazine or
		/// Machine; axes, spindles and tools count only when they sit directly under a machine or
		/// magazine.
		/// </summary>
		public static VirtualDriverTemplate Generate(DriverInfo info)
		{
			var result = new VirtualDriverTemplate();
			// Each magazine yields one snapshot named "magazine/" plus its identifier, holding one
			// script state per Tool child.
			foreach (var magazine in info.Root.Children
				.Where(c => c.Class == DriverDeviceClass.Magazine)) {
				// The Single() call on the PlaceNumber attribute throws if a tool has no such
				// attribute or more than one. For magazine 2 and a tool with identifier 15 and
				// PlaceNumber 4, the script gets SnapshotName "magazine/2", deviceNumber 15,
				// placeNumber 4 and magazineNumber 2.
				result.Snapshots.Add(new Snapshot("magazine/" + magazine.Identifier,
					"Magazine",
					magazine.Children
						.Where(c => c.Class == DriverDeviceClass.Tool)
						.Select(p => new DriverStateScript("MagazinePlace", p.Name, p.Identifier, PlaceScript,
							new DriverStateScriptArgument("SnapshotName", "magazine/" + magazine.Identifier),
							new DriverStateScriptArgument("deviceNumber", $"{p.Identifier}"),
							new DriverStateScriptArgument("placeNumber",
								$"{p.Attributes.Where(a => a.Name == "PlaceNumber").Single().Value}"),
							new DriverStateScriptArgument("magazineNumber", $"{magazine.Identifier}")
						))
						.ToArray()));
			}
			// Each machine yields four fixed snapshots, then one per axis and one per spindle, all
			// named under "channel/" plus the machine identifier.
			foreach (var machine in info.Root.Children
				.Where(c => c.Class == DriverDeviceClass.Machine)) {
				// The field names given to each DriverState after its identifier are the names of
				// the values read from the channel for that state.
				result.Snapshots.Add(new Snapshot("channel/" + machine.Identifier + "/machineStatistics",
					"Magazine",
					new DriverState("Machine statistics", machine.Name, machine.Identifier, "TotalNumberOfMachinedParts",
						"PowerOnPeriod", "AutomaticOperationTime", "CuttingTime")
					));
				result.Snapshots.Add(new Snapshot("channel/" + machine.Identifier,
					"Main",
					new DriverState("Machine state", machine.Name, machine.Identifier, "State"),
					new DriverState("Machine mode", machine.Name, machine.Identifier, "Mode"),
					new DriverState("Actual feed rate(F)", machine.Name, machine.Identifier, "Feedrate"),
					new DriverState("Feedrate override", machine.Name, machine.Identifier, "FeedrateOverride"),
					new DriverState("Rapid traverse override", machine.Name, machine.Identifier, "RapidTraverseOverride"),
					new DriverState("ActiveTool", machine.Name, machine.Identifier, "ToolNumber", "ToolIdent"))
				);
				result.Snapshots.Add(new Snapshot("channel/" + machine.Identifier + "/processingProgram",
					"Main",
					new DriverState("NC program", machine.Name, machine.Identifier, "ProgramName", "ProgramState"),
					new DriverState("NC sub program", machine.Name, machine.Identifier, "SubProgramName"))
				);
				result.Snapshots.Add(new Snapshot("channel/" + machine.Identifier + "/message",
					"Main",
					new DriverState("Messages", machine.Name, machine.Identifier, "Message"))
				);
				// Starts at -1 and is raised before use, so the first axis gets index 0. Machine 3
				// with two axes gives "channel/3/axis/0" and "channel/3/axis/1".
				var number = -1;
				foreach (var axis in machine.Children
					.Where(c => c.Class == DriverDeviceClass.Axis)) {

					// The index counts only Axis children, so it stays dense even when other
					// device classes sit between axes in the child list.
					number++;
					result.Snapshots.Add(new Snapshot("channel/" + machine.Identifier + "/axis/" + number,
						"AxisSpindel",
						new DriverState("Axis load", axis.Name, axis.Identifier, "AxisLoad", "AxisHighLoad")
						)
					);
				}
				// Reset so spindle indexes start at 0 again, apart from the axis count.
				number = -1;
				foreach (var axis in machine.Children
					.Where(c => c.Class == DriverDeviceClass.Spindle)) {

					number++;
					// Each spindle snapshot bundles four states; Motor alone reads three fields,
					// matched in order by the three indicators of the "Motor" entry in States.
					result.Snapshots.Add(new Snapshot("channel/" + machine.Identifier + "/spindel/" + number,
						"AxisSpindel",
						new DriverState("Spindle override", axis.Name, axis.Identifier, "SpindelOverride"),
						new DriverState("Spindle speed", axis.Name, axis.Identifier, "SpindelSpeed"),
						new DriverState("Spindle load", axis.Name, axis.Identifier, "SpindelLoad", "SpindelHighLoad"),
						new DriverState("Motor", axis.Name, axis.Identifier, "MotorSpeed", "Gear", "MotorTemperature")
					));
				}
			}
			return result;
		}

		/// <summary>
		/// Private, so Generate is the only way to obtain a template, and it always starts with an
		/// empty Snapshots list.
		/// </summary>
		private VirtualDriverTemplate()
		{
			DriverId = Guid.NewGuid();
			Snapshots = new List<Snapshot>();
			// The Storage argument is null for states that have no storage entity; where one is
			// given, its field list names entity columns, while the trailing strings are the
			// state's display labels.
			States = new Dictionary<string, State>() {
				{ "Machine statistics", new State("Main", DriverDeviceClass.Machine,
					new Storage("MachineStatisticsEvent", true, "TotalNumberOfMachinedParts", "PowerOnPeriod", "AutomaticOperationTime", "CuttingTime"),
					"Total number of machined parts", "Power-on period", "Automatic operation time", "Cutting time")
				},
				{ "Magazine", new State("Magazine", DriverDeviceClass.Magazine,
					null, "Magazine")
				},
				{ "MagazinePlace", new State("Magazine", DriverDeviceClass.Tool,
					null, "Tool")
				},
				{ "Machine state", new State("Main", DriverDeviceClass.Machine,
					new Storage("MachineStateEvent", true, "Type"),"Machine state") },
				{ "Machine mode", new State("Main", DriverDeviceClass.Machine,
					new Storage("MachineModeEvent", true, "Mode"),"Machine mode") },
				{ "NC program", new State("Main", DriverDeviceClass.Machine,
					new Storage("NCProgramEvent", true, "MainProgram", "Status"),"Main program", "Status")
				},
				{ "NC sub program", new State("Main", DriverDeviceClass.Machine,
					new Storage("NCSubProgramEvent", true, "SubProgram"), "Sub program") },
				{ "Actual feed rate(F)", new State("Main", DriverDeviceClass.Machine,
					null,"Actual feed rate(F)")
					{ Indicatoras = new List<Indicator>(1) {
						new Indicator("Feedrate {0}, mm/min",0) }
					}
				},
				{ "Feedrate override", new State("Main", DriverDeviceClass.Machine,
					null,"Feedrate override, %")
					{ Indicatoras = new List<Indicator>(1) {
						new Indicator("Feedrate override {0}, %",0,"Feedrate override") }
					}
				},
				{ "Rapid traverse override", new State("Main", DriverDeviceClass.Machine,
					null,"Rapid traverse override, %")
					{ Indicatoras = new List<Indicator>(1) {
						new Indicator("Rapid traverse override {0}, %",0) }
					}
				},
				{ "Axis load", new State("AxisSpindel", DriverDeviceClass.Axis,
					null, "Axis load, %", "High load?")
					{ Indicatoras = new List<Indicator>(1) {
						new Indicator("Axis load {0}, %",0,"Axis load") }
					}
				},
				{ "Spindle override", new State("AxisSpindel", DriverDeviceClass.Spindle,
					null, "Spindle speed override, %")
					{ Indicatoras = new List<Indicator>(1) {
						new Indicator("Spindle override {0}, %",0) }
					}
				},
				{ "Spindle speed", new State("AxisSpindel", DriverDeviceClass.Spindle,
					null,"Actual spindle speed")
					{ Indicatoras = new List<Indicator>(1) {
						new Indicator("Spindle speed {0}, rpm",0) }
					}
				},
				{ "Spindle load", new State("AxisSpindel", DriverDeviceClass.Spindle,
					null,"Spindle load meter data", "High load?")
					{ Indicatoras = new List<Indicator>(1) {
						new Indicator("Spindle load {0}, %",0) }
					}
				},
				{ "Messages", new State("Main", DriverDeviceClass.Machine,
					new Storage("MessageEvent", true, "MessageEvent"),"Messages")  },

				{ "Motor", new State("Additional", DriverDeviceClass.Spindle,
					null, "MotorSpeed", "MotorGear", "MotorTemperature")
					{ Indicatoras = new List<Indicator>(3) {
						new Indicator("Motor speed {0}, rpm",0),
						new Indicator("Motor gear {0}",1),
						new Indicator("Motor temperature {0}, °C",2)}
					}
				},
				{ "ActiveTool", new State("Magazine", DriverDeviceClass.Machine,
					null,"TNum", "Ident")
					{ Indicatoras = new List<Indicator>(2) {
						new Indicator("Tool number {0}",0),
						new Indicator("Tool identifier {0}",1)}
					}
				},
			};
		}

		/// <summary>
		/// Ties a state name to one device: Number holds the device identifier and Fields lists the
		/// channel values the state reads.
		/// </summary>
		public class DriverState
		{
			public string Name { get; private set; }
			public int Number { get; private set; }
			public string DeviceName { get; private set; }
			public Guid Identifier { get; private set; }
			public List<string> Fields { get; private set; }

			public DriverState(string name, string deviceName, int number, params string[] fields)
			{
				DeviceName = deviceName;
				// A new Guid for each instance, so equal arguments still give distinct states.
				Identifier = Guid.NewGuid();
				Name = name;
				Number = number;
				Fields = new List<string>();
				// A null params array leaves Fields empty rather than throwing.
				if (fields != null) {
					foreach (var field in fields)
						Fields.Add(field);
				}
			}
		}

		/// <summary>
		/// A DriverState with no fields whose Script has every "constValue." placeholder for its
		/// arguments replaced by the argument values.
		/// </summary>
		public class DriverStateScript : DriverState
		{
			public readonly string Script;

			/// <summary>
			/// Passes no fields to the base, so Fields of a script state is always empty.
			/// </summary>
			public DriverStateScript(string name, string deviceName, int number, string script, params DriverStateScriptArgument[] p) : base(name, deviceName, number)
			{
				Script = script;
				if (p != null) {
					foreach (var item in p) {
						// Plain text replacement applied in argument order, so a placeholder whose
						// name is a prefix of another would also hit the longer one if its
						// argument came first. With p.Name "placeNumber" and Value "4", each
						// "constValue.placeNumber" in the script becomes "4".
						Script = Script.Replace("constValue." + item.Name, item.Value);
					}
				}
			}
		}

		/// <summary>
		/// One name and value pair filled into a script template; Value is inserted as raw text, so
		/// numbers appear as literals in the generated source.
		/// </summary>
		public class DriverStateScriptArgument
		{
			public string Name { get; }
			public string Value { get; }

			public DriverStateScriptArgument(string name, string value)
			{
				Name = name;
				Value = value;
			}
		}

		/// <summary>
		/// A named channel that groups DriverStates; Name is the path the scripts pass to
		/// GetSnapshot, such as "magazine/2".
		/// </summary>
		public class Snapshot
		{
			public Guid Identifier { get; private set; }
			public string Name { get; private set; }
			public string Group { get; private set; }
			public List<DriverState> DriverStates { get; private set; }

			public Snapshot(string name, string group, params DriverState[] states)
			{
				Name = name;
				Group = group;
				Identifier = Guid.NewGuid();
				DriverStates = new List<DriverState>();
				// A null params array leaves DriverStates empty rather than throwing.
				if (states != null)
					foreach (var state in states)
						DriverStates.Add(state);
			}
		}

		/// <summary>
		/// Describes one state: Class holds the DeviceClass enum name as text, Fields holds its
		/// display labels, and Indicatoras is the only property settable from outside, which is how
		/// the constructor attaches indicators after creation.
		/// </summary>
		public class State
		{
			public Guid Identifier { get; private set; }
			public List<string> Fields { get; private set; }
			public List<Indicator> Indicatoras { get; set; }
			public Storage Storage { get; private set; }
			public string Class { get; private set; }
			public string Group { get; private set; }

			public State(string group, DriverDeviceClass deviceClass, Storage storage, 
				params string[] fields)
			{
				Group = group;
				// Stores the enum's name, such as "Spindle", not its numeric value.
				Class = deviceClass.ToString();
				Storage = storage;
				Identifier = Guid.NewGuid();
				Fields = new List<string>();
				if (fields != null) {
					foreach (var field in fields)
						Fields.Add(field);
				}
			}
		}

		/// <summary>
		/// Names the entity a state's values are written to and the entity columns; IsActive is
		/// passed in as true for every Storage built here.
		/// </summary>
		public class Storage
		{
			public string EntityName { get; private set; }
			public List<string> Fields { get; private set; }
			public bool IsActive { get; private set; }

			public Storage(string entityName, bool isActive, params string[] fields)
			{
				IsActive = isActive;
				EntityName = entityName;
				Fields = new List<string>();
				if (fields != null) {
					foreach (var field in fields)
						Fields.Add(field);
				}
			}
		}

		/// <summary>
		/// A display line for one state value: Name is a format string whose {0} takes the value,
		/// FieldNumber is the zero-based position of that value among the state's fields, and
		/// ValueRangeName is null unless given.
		/// </summary>
		public class Indicator
		{
			public int FieldNumber { get; private set; }
			public string Name { get; private set; }
			public string ValueRangeName { get; private set; }

			public Indicator(string name, int field, string valueRangeName)
			{
				FieldNumber = field;
				Name = name;
				ValueRangeName = valueRangeName;
			}

			public Indicator(string name, int field)
				: this(name, field, null)
			{
			}
		}

		/// <summary>
		/// C# source text for a whole-magazine provider that reads the "P" array of its snapshot,
		/// where each item is lines of "key: value" (later duplicate keys make Add throw). Rows are
		/// built only when odlValues is null or differs at that index, and placeId maps row i to a
		/// place number taken from constValue.placeListNums. Edges here are numbered from 0.
		/// ToolLife monitoring reads the _P1, _P2 and _P5 keys, while other flags set in MonType,
		/// except Disabled, read _P3, _P4 and _P6. When no rows are built the Magazine value stays
		/// empty.
		/// </summary>
		public static string MagazineScipt => @"using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.DriverManager
{
	public class MagazineScriptStateProvider : IStateProvider
	{
		private string[] odlValues = null;
		private static int[] placeId = new int[] { constValue.placeListNums };

		private Dictionary<string, string> ToDictionary(string itemString)
		{
			var result = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
			if (!string.IsNullOrEmpty(itemString)) {
				foreach (var line in itemString.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)) {
					var index = line.IndexOf("": "", StringComparison.InvariantCultureIgnoreCase);
					if (index > -1)
						result.Add(line.Substring(0, index), line.Substring(index + 2));
				}
			}

			return result;
		}

		public StateData Calculate(StateProviderContext context)
		{
			var magazineStateItem = context.GetStateDataItem(""Magazine"");
			var snapshot = context.GetSnapshot(""constValue.SnapshotName"");
			var items = snapshot.GetArrayData<string>(""P"");
			var placeList = new List<XmlToolEvent>();
			var xmlMagazineEvents = new XmlMagazineEvents();
			for (var i = 0; i < items.Length; i++) {
				if (odlValues == null || odlValues[i] != items[i]) {
					var dict = ToDictionary(items[i]);
					var monType = (ToolMonitoringType)int.Parse(dict[""MonType""]);
					var monTypes = Enum.GetValues(typeof(ToolMonitoringType)).Cast<ToolMonitoringType>()
						.Where(t => t != ToolMonitoringType.Disabled && monType.HasFlag(t)).ToArray();
					var place = new XmlToolEvent {
						PlaceNumber = placeId[i],
						ToolNumber = int.Parse(dict[""TNum""]),
						ToolId = dict[""Ident""],
						State = int.Parse(dict[""State""]),
						Edges = new XmlToolEdgeEvent[int.Parse(dict[""Edges""])],
					};
					for (var j = 0; j < place.Edges.Length; j++) {
						var edge = new XmlToolEdgeEvent();
						place.Edges[j] = edge;
						edge.Number = j;
						edge.Monitoring = new XmlToolEdgeMonitoringEvent[monTypes.Length];

						for (var k = 0; k < monTypes.Length; k++) {
							edge.Monitoring[k] = new XmlToolEdgeMonitoringEvent { Type = (int)monTypes[k] };
							edge.Monitoring[k].PreWarning =
								double.Parse(dict[""Edge"" + edge.Number + ""_P"" + (monTypes[k] == ToolMonitoringType.ToolLife ? ""1"" : ""3"")], NumberFormatInfo.InvariantInfo);
							edge.Monitoring[k].Remaining =
								double.Parse(dict[""Edge"" + edge.Number + ""_P"" + (monTypes[k] == ToolMonitoringType.ToolLife ? ""2"" : ""4"")], NumberFormatInfo.InvariantInfo);
							edge.Monitoring[k].Desired =
								double.Parse(dict[""Edge"" + edge.Number + ""_P"" + (monTypes[k] == ToolMonitoringType.ToolLife ? ""5"" : ""6"")], NumberFormatInfo.InvariantInfo);
						}
					}
					placeList.Add(place);

				}

			}

			//odlValues = items;
			magazineStateItem.Value = string.Empty;
			if (placeList.Count == 0)
				return context.GetStateData(magazineStateItem);
			xmlMagazineEvents.Places = placeList.ToArray();
			magazineStateItem.Value =
				XmlDorsanexUtility<XmlMagazineEvents>.CreateStringFromXmlContentWrapper(xmlMagazineEvents);
			return context.GetStateData(magazineStateItem);
		}
	}
}";

		/// <summary>
		/// C# source text for one tool place, completed through DriverStateScript; it reads item
		/// "P" + (placeNumber - 1), so place 1 reads "P0". Edge j reads keys such as "Edge0_Type"
		/// but is reported as number j + 1. Its P string gathers every "Edge{j}_PRM_" key under the
		/// text after its last underscore, so "Edge0_PRM_Radius: 2" adds "Radius: 2" inside the
		/// braces. A missing key or a value that won't parse throws from Calculate.
		/// </summary>
		public static string PlaceScript => @"using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.DriverManager
{
	public class MagazinePlaceScriptStateProvider : IStateProvider
	{
		private Dictionary<string, string> ToDictionary(string itemString)
		{
			var result = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
			if (!string.IsNullOrEmpty(itemString)) {
				foreach (var line in itemString.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)) {
					var index = line.IndexOf("": "", StringComparison.InvariantCultureIgnoreCase);
					if (index > -1)
						result.Add(line.Substring(0, index), line.Substring(index + 2));
				}
			}

			return result;
		}

		public StateData Calculate(StateProviderContext context)
		{
			var magazineStateItem = context.GetStateDataItem(""Tool"");
			magazineStateItem.Value = """";
			string item = context.GetSnapshot(""constValue.SnapshotName"").GetData<string>(""P"" + (constValue.placeNumber - 1));
			{
				{
					var dict = ToDictionary(item);
					var monType = (ToolMonitoringType)int.Parse(dict[""MonType""]);
					var monTypes = Enum.GetValues(typeof(ToolMonitoringType)).Cast<ToolMonitoringType>()
						.Where(t => t != ToolMonitoringType.Disabled && monType.HasFlag(t)).ToArray();
					var place = new XmlToolEvent {
						DeviceNumber = constValue.deviceNumber,
						MagazineNumber = constValue.magazineNumber,
						PlaceNumber = constValue.placeNumber,

						ToolNumber = int.Parse(dict[""TNum""]),
						ToolId = dict[""Ident""],
						State = int.Parse(dict[""State""]),
						Edges = new XmlToolEdgeEvent[int.Parse(dict[""Edges""])],
					};
					for (var j = 0; j < place.Edges.Length; j++) {
						var edge = new XmlToolEdgeEvent();
						place.Edges[j] = edge;
						edge.Number = j + 1;
						edge.Type = int.Parse(dict[""Edge"" + j + ""_Type""]);
						edge.Monitoring = new XmlToolEdgeMonitoringEvent[monTypes.Length];

						for (var k = 0; k < monTypes.Length; k++) {
							edge.Monitoring[k] = new XmlToolEdgeMonitoringEvent { Type = (int)monTypes[k] };
							edge.Monitoring[k].PreWarning =
								double.Parse(dict[""Edge"" + j + ""_P"" + (monTypes[k] == ToolMonitoringType.ToolLife ? ""1"" : ""3"")], NumberFormatInfo.InvariantInfo);
							edge.Monitoring[k].Remaining =
								double.Parse(dict[""Edge"" + j + ""_P"" + (monTypes[k] == ToolMonitoringType.ToolLife ? ""2"" : ""4"")], NumberFormatInfo.InvariantInfo);
							edge.Monitoring[k].Desired =
								double.Parse(dict[""Edge"" + j + ""_P"" + (monTypes[k] == ToolMonitoringType.ToolLife ? ""5"" : ""6"")], NumberFormatInfo.InvariantInfo);
						}
						edge.P = ""{"" +
							string.Join("", "",
								dict.Where(d => d.Key.StartsWith(""Edge"" + j + ""_PRM_""))
									.Select(d => string.Format(""{0}: {1}"", d.Key.Substring(d.Key.LastIndexOf(""_"") + 1), d.Value))
									.ToArray()) +
							""}"";
					}
					magazineStateItem.Value =
						XmlDorsanexUtility<XmlToolEvent>.CreateStringFromXmlContentWrapper(place);

				}

			}
			return context.GetStateData(magazineStateItem);
		}
	}
}";
	}
}
