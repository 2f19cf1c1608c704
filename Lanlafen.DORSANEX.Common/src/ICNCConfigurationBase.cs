/*
 * Declares read-only CNC device settings as counts and text values; each property carries a
 * DeviceAttribute label and extends IDeviceConfigurationBase.
 */
using System.Security.Authentication;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Configuration values describing a CNC device.
/// </summary>
public interface ICNCConfigurationBase :
    IDeviceConfigurationBase
{
    [DeviceAttribute("Spindle count")]
    int SpindleCount { get; }

    [DeviceAttribute("Axis count")]
    int AxisCount { get; }

    [DeviceAttribute("Model")]
    string Model { get; }

    /// <summary>
    /// Typed as string rather than bool, so callers read text, not a flag.
    /// </summary>
    [DeviceAttribute("Multi channel")]
    string MultiChannel { get; }

    [DeviceAttribute("Language")]
    string Language { get; }
}
