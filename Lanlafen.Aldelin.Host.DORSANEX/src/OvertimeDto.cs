/*
 * Holds the optional identifier of the reason given for overtime.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class OvertimeDto
    {
        public long? OvertimeReasonId { get; set; }
    }
}
