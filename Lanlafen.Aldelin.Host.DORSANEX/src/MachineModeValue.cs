/*
 * Turns machine mode records into a 0/1 time series for one equipment and time window, with the
 * mode and, optionally, the channel chosen through settings. ParseSettings wraps the stored JSON
 * in a delegate that yields a mode and channel pair. The settings-aware GetValue reads that pair
 * back, and GetSettingsMetadata describes the same two keys for editing. Both GetValue overloads
 * end in GetValueImpl, which resolves the equipment, picks the channel, queries records
 * overlapping the window, then clips them and fills the gaps.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Repository;
using Newtonsoft.Json.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Yields 1.0 while the equipment is in the configured machine mode, 0.0 otherwise, and 0.0 where
/// no mode record covers the range.
/// </summary>
[KpiBasicValueSource(Order = 95)]
public class MachineModeValue : KpiBasicValueSource, IKpiConfigurableBasicValueSource
{
    private readonly IRepository<MachineModeRecordDto> repository;
    private readonly ILocalizationService<LocalizationResources> localizer;
    private readonly IEquipmentDataService equipmentService;
    /// <summary>
    /// Every MachineMode member needs an entry here; GetSettingsMetadata indexes this map for each
    /// enum value and would throw on a missing key.
    /// </summary>
    private static readonly Dictionary<MachineMode, string> modeLocalizationKeys = new (){
        { MachineMode.Undefined, "undefined" },
        { MachineMode.Manual, "machineMode_manual" },
        { MachineMode.MDI, "mdi" },
        { MachineMode.Reference, "reference" },
        { MachineMode.Single, "single" },
        { MachineMode.Automatic, "machineMode_automatic" },
        { MachineMode.Handle, "handle" },
        { MachineMode.Memory, "memory" },
        { MachineMode.Remote, "remote" },
        { MachineMode.Incremental, "incremental" },
        { MachineMode.Jog, "jog" },
        { MachineMode.DryRun, "dryRun" },
        { MachineMode.MachineLock, "machineLock" },
        { MachineMode.TeachIn, "teachIn" },
        { MachineMode.Edit, "machineMode_edit" },
        { MachineMode.TeachInJog, "teachInJog" },
        { MachineMode.TeachInHandle, "teachInHandle" },
        { MachineMode.RefToZero, "refToZero" },
        { MachineMode.RefToPoint, "refToPoint" },
        { MachineMode.SkipFrameAutomatic, "skipFrameAutomatic" },
        { MachineMode.RapidAutomatic, "rapidAutomatic" },
        { MachineMode.AutomaticWithM1, "automaticWithM1" },
        { MachineMode.Diagnostic, "diagnostic" },
        { MachineMode.Idle, "idle" }
    };

    public MachineModeValue(
        IRepository<MachineModeRecordDto> repository,
        IEquipmentDataService equipmentService, 
        ILocalizationService<LocalizationResources> localizer
    ) : base("machineMode")
    {
        this.repository = repository;
        this.localizer = localizer;
        this.equipmentService = equipmentService;
    }

    public string GetSettingsMetadata() {
     
        // The lookup values are the enum's own int values, so the (MachineMode)(int) cast in
        // ParseSettings maps a stored choice back to the same member.
        return (string)new SettingMetadataBuilder()
           .AddLookup<int, string>(
               "machineMode", 
               localizer.Translate("machineMode"),
               Enum.GetValues<MachineMode>().Select(mode => (
                   (int)mode,
                   localizer.Translate(modeLocalizationKeys[mode])
                ))
           )
           .AddNumber("channel", localizer.Translate("channel"), true)
        ;
    }

    public Interval<double>[] GetValue(SourceProviderSettings settings, long equipment, DateTimeOffset start, DateTimeOffset end) {
        // Without usable settings this falls back to automatic mode on the main channel, the same
        // as the unconfigured GetValue.
        if(settings == null || settings.IsInvalid) {
            return GetValueImpl(start, end, equipment, MachineMode.Automatic);
        }
        // Reads back the (mode, channel) pair built by ParseSettings; a null channel is replaced
        // with the equipment's main channel in GetValueImpl.
        var config = settings.GetValue<(MachineMode machineMode, int? channel)>();
        return GetValueImpl(start, end, equipment, config.machineMode, config.channel);
    }

    public SourceProviderSettings ParseSettings(JObject value) {
        // A missing or non-integer "machineMode" makes the int cast throw when the delegate runs,
        // while a bad or absent "channel" quietly becomes null through TryReadInteger.
        return SourceProviderSettings.Create(
            () => (((MachineMode)(int)value["machineMode"]), TryReadInteger(value["channel"])
        ));
    }

    /// <summary>
    /// Accepts an integer token or a string that parses as an int, so 2 and "2" both give 2. A null
    /// token, a float such as 2.5, or text such as "abc" gives null, which selects the main
    /// channel.
    /// </summary>
    private static int? TryReadInteger(JToken c)
    {
        if(c is not null && c.Type == JTokenType.Integer)
        {
            return (int) c;
        }

        if(c is not null && c.Type == JTokenType.String && int.TryParse((string)c, out var cInt))
        {
            return cInt;
        }

        return null;
    }

    /// <summary>
    /// Without settings, the series is 1.0 while the main channel is in automatic mode.
    /// </summary>
    public override Interval<double>[] GetValue(long equipment, DateTimeOffset start, DateTimeOffset end)
        => GetValueImpl(start, end, equipment, MachineMode.Automatic);

    private Interval<double>[] GetValueImpl(DateTimeOffset start, DateTimeOffset end, long equipmentId, MachineMode machineMode, int? channel = null)
    {
        // Unknown or unavailable equipment gives an empty result, not an interval filled with
        // zeros.
        if(!equipmentService.TryGetAvailableEquipment<EquipmentMainChannelModel>(equipmentId, out var equipment))
        {
            return [];
        }

        // A record is kept when it starts before the window ends and is open or ends after the
        // window starts. For a 10:00–11:00 window, a 9:30–10:15 record is kept, but one ending
        // exactly at 10:00 is dropped. Modes are compared as ints, Cut clips to the window, and
        // FillNa writes 0 into uncovered gaps.
        var channelNumber = channel ?? equipment.MainChannel;
        return repository
            .Get()
            .Where(x => x.DriverId == equipment.DriverIdentifier && x.Channel == channelNumber)
            .Where(x => x.Start < end && (x.EndDate == null || x.EndDate > start))
            .OrderBy(x=> x.Start)
            .Select(x => new Interval<double>() {
                Start = x.Start,
                End = x.EndDate, 
                Value = (int) x.Mode == (int) machineMode ? 1.0 : 0.0
            })
            .Cut(start, end)
            .FillNa(0, start, end)
            .ToArray()
            ;
    }

}
