/*
 * Event payload naming the work centers whose master registrations changed.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MasterRegistrationChanged
    {
        public required IReadOnlyCollection<long> WorkCenterIds { get; set; }
    }
}
