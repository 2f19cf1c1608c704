/*
 * Names a work center and the start of its current shift. Both members are required, so an object
 * initializer must set them.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ScheduleNotificationRequest
{
    public required long WorkCenterId { get; set; }

    public required DateTimeOffset CurrentShiftStart { get; set; }
}
