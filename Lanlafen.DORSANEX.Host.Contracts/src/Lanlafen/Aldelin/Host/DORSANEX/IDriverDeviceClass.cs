/*
 * Exposes a settable DriverDeviceClass, a type from Lanlafen.DORSANEX.Contracts.
 */
#pragma warning disable 1591

using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IDriverDeviceClass
{
    DriverDeviceClass Class { get; set; }
}
