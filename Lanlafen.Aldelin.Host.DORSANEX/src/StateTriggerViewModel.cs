/*
 * Builds a display snapshot of one trigger attached to a driver state on a named server. The
 * constructor gets the server's channel manager, fetches the trigger, and records its identifier
 * and type. It then fills only the field that matches the type: SnapshotInfo, StateInfo or Period.
 * The other two stay at their defaults, null or a zero TimeSpan, and any other type leaves all
 * three unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.DorsanexClient;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StateTriggerViewModel
{
    public Guid TriggerIdentifier { get; set; }
    public string TriggerType { get; set; }
    public string SnapshotInfo { get; set; }
    public string StateInfo { get; set; }
    public StateTriggerType Type { get; set; }
    public TimeSpan Period { get; set; }

    public StateTriggerViewModel(string serverName, Guid driverIdentifier, Guid driverStateIdentifier, Guid triggerIdentifier, ServerManager serverManager)
    {
        var channelManager = serverManager.GetChannelManager(serverName);
        var trigger = channelManager.GetStateTrigger(driverIdentifier, driverStateIdentifier, triggerIdentifier);

        TriggerIdentifier = trigger.TriggerIdentifier;
        var type = trigger.Type;
        TriggerType = type.ToString();
        Type = trigger.Type;
        switch (type)
        {
            case StateTriggerType.Snapshot:
            {
                // The cast depends on the trigger's runtime class matching its Type value; if they
                // differ, it throws InvalidCastException.
                var info = (StateSnapshotTriggerInfo)trigger;
                // All snapshot configurations of the driver go into a dictionary keyed by
                // identifier; ToDictionary throws if two configurations share an identifier.
                var snapshotConfigs = channelManager
                    .GetDriverSnapshotConfigurations(driverIdentifier)
                    .ToDictionary(sn => sn.Identifier, sn => sn);
                // A missing configuration yields null, so the text becomes the driver name
                // followed by " / " with nothing after it.
                var snapshotConfiguration = snapshotConfigs.GetValueOrDefault(info.SnapshotIdentifier);
                var driver = channelManager.GetDriverDescription(driverIdentifier);
                SnapshotInfo = $"{driver.Name} / {snapshotConfiguration?.Name}";
                break;
            }
            case StateTriggerType.State:
            {
                var info = (StateStateTriggerInfo)trigger;
                var state = channelManager.GetDriverState(driverIdentifier, info.DriverStateIdentifier);
                // Produces text such as "Name (Class 2)" from the referenced state's name, device
                // class and device number.
                StateInfo = $"{state.Name} ({state.DeviceClass} {state.DeviceNumber})";
                break;
            }
            case StateTriggerType.Timer:
            {
                var info = (StateTimerTriggerInfo)trigger;
                Period = info.Period;
                break;
            }
        }
    }
}
