/*
 * Flat report row that ties one machine-state interval, with its date, start, end, duration and
 * quantity, to a piece of equipment, a staff member and role, a shift, a product, a downtime
 * reason and a job.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs.EquipmentStateByStaffReport;

public class EquipmentStateByStaffData
{
    public MachineStateType MachineState { get; set; }
    public DateTimeOffset Date { get; set; }
    public DateTimeOffset Start { get; set; }
    public DateTimeOffset End { get; set; }
    public TimeSpan Duration { get; set; }
    public decimal Quantity { get; set; }

    public long EquipmentId { get; set; }
    public string EquipmentCode { get; set; }
    public string Equipment { get; set; }
    public string EquipmentInventoryNumber { get; set; }
    public string EquipmentDescription { get; set; }

    public long StaffId { get; set; }
    public string StaffName { get; set; }
    public string StaffPersonnelNumber { get; set; }
    public EquipmentStaffRole StaffRole { get; set; }

    public string Shift { get; set; }

    public string ProductCode { get; set; }
    public string ProductName { get; set; }
    public string ProductDescription { get; set; }

    public string DowntimeReason { get; set; }

    public long JobId { get; set; }
    public string JobName { get; set; }

    /// <summary>
    /// Debug text in the form "[Lathe 1(12)] start-end state", built only from the equipment name
    /// and id, the interval bounds and the state.
    /// </summary>
    public override string ToString() => $"[{Equipment}({EquipmentId})] {Start}-{End} {MachineState}";

    /// <summary>
    /// Starts as an empty dictionary, so keys can be added without a null check unless a caller
    /// assigns null.
    /// </summary>
    public Dictionary<string, string> ExtraFields { get; set; } = new Dictionary<string, string>();
}
