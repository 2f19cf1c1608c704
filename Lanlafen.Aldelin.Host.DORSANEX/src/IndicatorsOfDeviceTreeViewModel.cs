/*
 * Names a device's indicator group from the owner and device ids, so id 5 and device 12 give
 * DeviceWithIndicators5_12. The node is shown as the device name with its class name in
 * parentheses.
 */
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorsOfDeviceTreeViewModel : BaseEnterpriseTreeViewModel
{
    public long OwnerId { get; set; }

    // Constructors
    public IndicatorsOfDeviceTreeViewModel(long id, Device device)
        : base($"{nameof(ElementTypesOfEnterprise.DeviceWithIndicators)}{id}_{device.Id}", device.Name + " (" + device.Class.GetName() + ")",
            ElementTypesOfEnterprise.DeviceWithIndicators)
    {
        OwnerId = id;
    }
}
