/*
 * Shared exception message texts for an unavailable device and a snapshot read error.
 */
namespace Lanlafen.DORSANEX.Common;

public static class WellKnownExceptionMessages
{
    public const string
        DeviceNotAvailable = "Device not available",
        SnapshotWasReadWithError = "Snapshot was read with error";
}
