/*
 * Exposes a settable integer Number for implementing types to carry.
 */
#pragma warning disable 1591

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IDriverDeviceNumber
{
    int Number { get; set; }
}
