/*
 * Builds, through Generate, a template for one driver. It copies connection settings from the
 * configuration, creates a fresh driver id, adds one axis or spindle snapshot template per
 * matching device node, and adds eleven fixed named states. Every id field is filled from
 * Guid.NewGuid when the object is created, so each Generate call yields its own ids. The state
 * names and field names are the same on every call.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// шаблон драйвера Okuma
/// </summary>
public class OkumaDriverTemplate
{
    /// <summary>
    /// шаблоны снимков осей
    /// </summary>
    public readonly List<OkumaDriverAxisSnapshotTemplate> AxisSnapshots = new();
    
    /// <summary>
    /// шаблоны снимков шпинделей
    /// </summary>
    public readonly List<OkumaDriverSpindleSnapshotTemplate> SpindleSnapshots = new();
    
    /// <summary>
    /// шаблоны состояний драйвера
    /// </summary>
    public readonly Dictionary<string, OkumaDriverStateTemplate> States = new();

    /// <summary>
    /// шаблон снимка общих данных о осях
    /// </summary>
    public readonly string AxisCommonDataSnapshotId = Guid.NewGuid().ToString();
    

    /// <summary>
    /// шаблон снимка общих данных о программе
    /// </summary>
    public readonly string ProgramInfoSnapshotId = Guid.NewGuid().ToString();
    
    /// <summary>
    /// шаблон снимка настроек машины
    /// </summary>
    public readonly string StatusInfoSnapshotId = Guid.NewGuid().ToString();

    /// <summary>
    /// адрес OPC-сервера
    /// </summary>
    public readonly string AgentAddress;
    
    /// <summary>
    /// порт OPC-сервера
    /// </summary>
    public readonly ushort AgentPort;
    
    /// <summary>
    /// Тип машины
    /// </summary>
    public readonly string AgentMachineType;
    
    /// <summary>
    /// Each tracked value gets a pair of ids, one for its state and one for its event. Both are
    /// kept as strings and are created for each instance.
    /// </summary>
    public readonly string FeedrateOverrideStateID = Guid.NewGuid().ToString();
    public readonly string FeedrateOverrideEventID = Guid.NewGuid().ToString();
    public readonly string ActualFeedRateStateID = Guid.NewGuid().ToString();
    public readonly string ActualFeedRateEventID = Guid.NewGuid().ToString();
    public readonly string MachineModeStateID = Guid.NewGuid().ToString();
    public readonly string MachineModeEventID = Guid.NewGuid().ToString();
    public readonly string MachineStateStateID = Guid.NewGuid().ToString();
    public readonly string MachineStateEventID = Guid.NewGuid().ToString();
    public readonly string NcProgramStateID = Guid.NewGuid().ToString();
    public readonly string NcProgramEventID = Guid.NewGuid().ToString();
    public readonly string RapidTraverseOverrideStateID = Guid.NewGuid().ToString();
    public readonly string RapidTraverseOverrideEventID = Guid.NewGuid().ToString();
    public readonly string MessagesStateID = Guid.NewGuid().ToString();
    public readonly string MessagesEventID = Guid.NewGuid().ToString();
    
    /// <summary>
    /// Set once in the constructor and read-only outside it.
    /// </summary>
    public Guid DriverId { get; private set; }

    /// <summary>
    /// инициализатор
    /// </summary>
    private OkumaDriverTemplate(DriverInfo info, OkumaDriverConfigurationInfo config)
    {
        //Machine params:
        AgentAddress = config.AgentAddress;
        // Stored as a ushort, so the port is limited to 0 through 65535.
        AgentPort = config.AgentPort;
        // Stored as the text form of the machine type value.
        AgentMachineType = config.MachineType.ToString();
         
        //Generate tempate
        DriverId = Guid.NewGuid();
        //driver tree
        foreach (var device in info.Root.Children)
        {
            // Only the direct children of each top-level device are examined; deeper nodes and
            // other device classes are skipped. Axes from all devices go into one list in tree
            // order.
            foreach (var axis in device.Children.Where(child => child.Class == DriverDeviceClass.Axis))
            {
                // The node identifier becomes the axis number, and the axis template creates its
                // own three ids.
                AxisSnapshots.Add(new OkumaDriverAxisSnapshotTemplate(axis.Identifier, axis.Name));
            }

            foreach (var spindle in device.Children.Where(child => child.Class == DriverDeviceClass.Spindle))
            {
                // Each spindle template also creates state and event ids for spindle load,
                // override and speed.
                SpindleSnapshots.Add(new OkumaDriverSpindleSnapshotTemplate(spindle.Identifier, spindle.Name));
            }
        }

        
        // Dictionary.Add throws on a repeated key, so every state name must be unique. This one
        // entry covers all axes rather than one per axis.
        States.Add("Axis load", new OkumaDriverStateTemplate(new[]
        {
            "Axis load, %",
            "High load?"
        }));
        States.Add("Feedrate override", new OkumaDriverStateTemplate(new[]
        {
            "Feedrate override, %"
        }));
        States.Add("Actual feed rate(F)", new OkumaDriverStateTemplate(new[]
        {
            "Actual feed rate(F)"
        }));
        States.Add("Machine mode", new OkumaDriverStateTemplate(new[]
        {
            "Machine mode"
        }));
        States.Add("Machine state", new OkumaDriverStateTemplate(new[]
        {
            "Machine state"
        }));
        // This state has two fields: main program and status.
        States.Add("NC program", new OkumaDriverStateTemplate(new[]
        {
            "Main program",
            "Status"
        }));
        States.Add("Rapid traverse override", new OkumaDriverStateTemplate(new[]
        {
            "Rapid traverse override, %"
        }));
        // Reuses the field name "High load?" from the axis load state; field names need to be
        // unique only within one state.
        States.Add("Spindle load", new OkumaDriverStateTemplate(new[]
        {
            "Spindle load meter data",
            "High load?"
        }));
        States.Add("Spindle override", new OkumaDriverStateTemplate(new[]
        {
            "Spindle speed override, %"
        }));
        States.Add("Spindle speed", new OkumaDriverStateTemplate(new[]
        {
            "Actual spindle speed"
        }));
        // The last of the eleven states.
        States.Add("Messages", new OkumaDriverStateTemplate(new[]
        {
            "Messages"
        }));
    }

    /// <summary>
    /// фабрика
    /// </summary>
    public static OkumaDriverTemplate Generate(DriverInfo info, OkumaDriverConfigurationInfo config)
        => new(info, config);

}
