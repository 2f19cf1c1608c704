using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Host.Journals;

/// <summary>
/// Represents copy-model contained properties of <see cref="MachineStateRecord"/> object.
/// </summary>
public class MachineStateRecordModel : SegmentStateModelBase,
  IStateRecordModel
{
  /// <inheritdoc/>
  public MachineStateType       Type              {get; private set;}

  /// <inheritdoc/>
  public override object Clone() => new MachineStateRecordModel(this);

  // Constructors

  /// <summary>
  /// Initializes a new instance of this object.
  /// </summary>
  /// <param name="record">Source <see cref="MachineStateRecord"/> object.</param>
  public MachineStateRecordModel(MachineStateRecord record)
    : base(record.Id, record.StartDate, record.EndDate)
  {
    if (record is null) {
      throw new ArgumentNullException(nameof(record));
    }

    // Type has a private setter, so only the constructors can set it. The parameterless
    // constructor leaves it at its default value.
    Type = record.Type;
  }

  /// <summary>
  /// Initializes a new instance of this object.
  /// </summary>
  /// <param name="recordModel">Source <see cref="MachineStateRecordModel"/> object.</param>
  protected MachineStateRecordModel(MachineStateRecordModel recordModel)
    : base(recordModel)
  {
    if (recordModel is null) {
      throw new ArgumentNullException(nameof(recordModel));
    }

    // Clone depends on this constructor. Any property added to this class must be copied here, or
    // clones will lose it.
    Type = recordModel.Type;
  }

  /// <summary>
  /// Initializes a new instance of this object.
  /// </summary>
  public MachineStateRecordModel()
  {
  }
}
