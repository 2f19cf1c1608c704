/*
 * Business model for an NC program run record, a partial class whose fields are declared
 * elsewhere. The record-based constructor passes an array of the record's items on, and the full
 * constructor chains to a shorter overload and then assigns every field. Clone rebuilds the model
 * through that full constructor. GetFieldValue gives access to a fixed set of fields by name, and
 * the *Date properties present time spans as times of day.
 */
using System;
using System.Collections.Generic;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.DORSANEX.Contracts;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Represents business logic support for <see cref="ProcessingProgramRecord"/>
/// </summary>
[Title("Title_NCProgramRecord")]
public partial class ProcessingProgramRecordModel: EventLogBaseAbstractModel, ICloneable
{
	public override string StateName => "NC program";

    /// <summary>
    /// With a TotalTime of 1 h 30 min this gives today at 01:30 in local time. A null span gives
    /// null.
    /// </summary>
    public DateTimeOffset? TotalTimeDate =>
        TotalTime.HasValue ? DateTime.Today.Add(TotalTime.Value) : null;

    public DateTimeOffset? MachineTimeDate =>
        MachineTime.HasValue ? DateTime.Today.Add(MachineTime.Value) : null;

    /// <summary>
    /// A stored key takes priority, and without one every program record shares the key
    /// "ProcessingProgramEvent".
    /// </summary>
    public override string EventLogId
    {
        get
        {
            if (!string.IsNullOrEmpty(eventLogId))
                return eventLogId;
            return "ProcessingProgramEvent";
        }
        internal set => eventLogId = value;
    }

    public override int Order => 3;

    /// <summary>
    /// The Items list reference is passed on as is and is not copied, so the clone and the original
    /// share one list.
    /// </summary>
    public object Clone()
    {
        return new ProcessingProgramRecordModel(Id, DriverIdentifier, DriverStateIdentifier, Number, StartDate, EndDate,
            ControlProgramVersionId, ControlProgramVersionNumber, MainProgram, TotalTime, MachineTime, ProductCode, ProductName,
            TechnologyVersionName, FinalStatus, EquipmentId, Items, AssessmentTime, CurrentAssessmentTime, OldEventLogId, OperationId, IsReadOnly, OperationName, StageName, ControlProgramTag);
    }

    /// <summary>
    /// Only these nine names are recognised, and they must match exactly, including case. Any other
    /// name, such as "Id", throws ArgumentOutOfRangeException.
    /// </summary>
    public override object GetFieldValue(string fieldName)
    {
        return fieldName switch
        {
            nameof(MainProgram) => MainProgram,
            nameof(TotalTime) => TotalTime,
            nameof(MachineTime) => MachineTime,
            nameof(FinalStatus) => FinalStatus,
            nameof(ProductCode) => ProductCode,
            nameof(ProductName) => ProductName,
            nameof(CurrentAssessmentTime) => CurrentAssessmentTime,
            nameof(AssessmentTime) => AssessmentTime,
            nameof(ControlProgramTag) => ControlProgramTag,
            _ => throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field"),
        };
    }

    public ProcessingProgramRecordModel(ProcessingProgramRecord record)
		: this(record, record.Items.ToArray())
	{
	}

	public ProcessingProgramRecordModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate, DateTimeOffset? endDate,
	    long? controlProgramVersionId, 
	    int? controlProgramVersionNumber,
	    string mainProgram,
		TimeSpan? totalTime,
		TimeSpan? machineTime,
		string productCode,
		string productName,
		string technologyVersionName,
		MachineProgramStatus? finalStatus,
		long equipmentId,
        List<ProcessingProgramRecordItemModel> items,
		TimeSpan? assessmentTime,
		TimeSpan? currentAssessmentTime,
        string oldEventLogId,
        long operationId,
        bool isReadOnly,
        string operationName,
        string stageName,
        string controlProgramTag
	    )
		: this(id, driverIdentifier, driverStateIdentifier, number, startDate, endDate, controlProgramVersionId, controlProgramVersionNumber, mainProgram, totalTime, machineTime, finalStatus)
	{
		// The chained overload already received mainProgram, totalTime, machineTime and
		// finalStatus, and these lines assign them again together with the remaining fields.
		MainProgram = mainProgram;
		TotalTime = totalTime;
		MachineTime = machineTime;
		ProductCode = productCode;
		ProductName = productName;
		TechnologyVersionName = technologyVersionName;
        OperationId = operationId;
        OperationName = operationName;
		FinalStatus = finalStatus;
		EquipmentId = equipmentId;
		Items = items;
		AssessmentTime = assessmentTime;
		CurrentAssessmentTime = currentAssessmentTime;
        StageName = stageName;
        OldEventLogId = oldEventLogId;
        ControlProgramTag = controlProgramTag;
    }
}
