/*
 * Models a record of an NC subprogram run. It has a fixed event-log key equal to the class name,
 * sort order 7, and a device class that the constructor always sets to Production. The record
 * constructor and Clone both pass through the main constructor, so they end up with the same field
 * set.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubProgramRecordModel: EventLogBaseAbstractModel, ICloneable
{
	public override string StateName => "NC sub program";

    public override string EventLogId{
        get { return nameof(SubProgramRecordModel); }
        // Assignments are ignored, so the key stays "SubProgramRecordModel".
        internal set{}
    } 

    public override int Order => 7;

    public SubProgramRecordModel(
        long id,
        Guid driverIdentifier,
        Guid driverStateIdentifier, int number,
		DateTimeOffset startDate, DateTimeOffset? endDate,
        string subProgram)
		: base(id, driverIdentifier, driverStateIdentifier, number, startDate, endDate)
	{
        // Class is always Production, whatever the source record holds.
        Class = DriverDeviceClass.Production;
        SubProgram = subProgram;
	}

    public SubProgramRecordModel(SubProgramRecord record)
    : this(record.Id, record.DriverIdentifier, record.DriverStateIdentifier, record.Number, record.StartDate, record.EndDate, record.SubProgram)
    {
    }

    /// <summary>
    /// Rebuilds the model from the same core values and SubProgram. Class is set again by the
    /// constructor.
    /// </summary>
    public object Clone()
    {
        return new SubProgramRecordModel(Id, DriverIdentifier, DriverStateIdentifier, Number, StartDate, EndDate,
            SubProgram);
    }
}
