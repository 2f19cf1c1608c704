using System.Security.Authentication;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Configuration values describing a CNC device.
/// </summary>
public interface ICNCConfigurationBase :
    IDeviceConfigurationBase
{
    [Device("Spindle count")]
    int SpindleCount { get; }

    [Device("Axis count")]
    int AxisCount { get; }

    [Device("Model")]
    string Model { get; }

    [Device("Multi channel")]
    string MultiChannel { get; }

    [Device("Language")]
    string Language { get; }
}
