/*
 * Immutable value record; OldUserId is nullable, so a change may have no previous user.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public readonly record struct ShiftTargetChangedDto(long Id, long? OldUserId, long NewUserId);
}
