/*
 * Carries equipment ids, an operator id and a CloseExisting flag.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class OpenShiftsDto
    {
        public long[] EquipmentIds { get; set; }
        public long OperatorId { get; set; }
        public bool CloseExisting { get; set; }
    }
}
