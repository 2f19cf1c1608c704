/*
 * Device configuration that adds a Type value, marked with the Device attribute named Type.
 */
using System;

namespace Lanlafen.DORSANEX.Common;

public interface IAxisConfigurationBase
     : IDeviceConfigurationBase
{
    [DeviceAttribute("Type")]
    string Type { get; }
}
