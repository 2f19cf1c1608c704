/*
 * Holds per-type cycle durations alongside per-cycle detail records in one object.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class CycleDataItemsModel
    {
        public CycleTypeDurationModel[] CyclesDurations { get; set; }
        public CycleDetailModel[] CyclesDetails { get; set; }
    }
}
