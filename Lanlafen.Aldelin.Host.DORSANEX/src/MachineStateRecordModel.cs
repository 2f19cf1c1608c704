using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
///     Describes a record that indicates a machine's performance status.
/// </summary>
public class MachineStateRecordModel : SegmentStateModelBase, IStateRecordModel
{
    /// <summary>
    ///     The type of the machine state.
    /// </summary>
    public MachineStateType Type { get; private set; }

    /// <inheritdoc />
    public override object Clone()
    {
        // Goes through the protected copy constructor so the base segment state and Type both
        // carry over; a subclass must override Clone again, or clones come back as this type.
        return new MachineStateRecordModel(this);
    }


    /// <summary>
    ///     The constructor.
    /// </summary>
    /// <param name="record">The <see cref="MachineStateRecord">state record</see>.</param>
    public MachineStateRecordModel(MachineStateRecord record)
        : base(record.Id, record.StartDate, record.EndDate)
    {
        ArgumentNullException.ThrowIfNull(record);
        Type = record.Type;
    }

    /// <summary>
    ///     The constructor (for cloning).
    /// </summary>
    /// <param name="recordModel">The <see cref="MachineStateRecordModel">state model</see></param>.
    protected MachineStateRecordModel(MachineStateRecordModel recordModel)
        : base(recordModel)
    {
        ArgumentNullException.ThrowIfNull(recordModel);

        // Type has a private setter, so the constructors are the only place it is set, and a clone
        // keeps the source's value.
        Type = recordModel.Type;
    }

    /// <summary>
    ///     Creates an instance with null/default values.
    /// </summary>
    public MachineStateRecordModel()
    {
    }
}
