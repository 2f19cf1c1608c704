/*
 * Creates, loads and closes machine state records, wrapping each in a caller-chosen type T built
 * by Activator.CreateInstance, so T needs a public constructor taking a MachineStateRecord.
 * GetEntity backs both loading and closing and throws when no record has the id.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MachineStateRecordService : IMachineStateRecordService
{
    protected MachineStateRecord GetEntity(long id)
    {
        var entity = 
            Query.All<MachineStateRecord>().FirstOrDefault(r => r.Id == id);

        if(entity == null)
        {
            throw new Exception("Machine state record not found");
        }

        return entity;
    }

    public T Get<T>(long id)
        where T : class
    {
        var entity = GetEntity(id);

        return Activator.CreateInstance(typeof(T), entity) as T;
    }


    public T Create<T>(MachineStateEventInfo eventInfo)
        where T : class
    {
        // Built from the event's type, number, driver identifiers and timestamp, with no end date.
        var entity = new MachineStateRecord(
            eventInfo.Type,
            eventInfo.Number,
            eventInfo.DriverIdentifier,
            eventInfo.DriverStateIdentifier,
            eventInfo.TimeStamp);

        return Activator.CreateInstance(typeof(T), entity) as T;
    }

    public T Close<T>(long recordId, DateTimeOffset endDate)
        where T : class
    {
        var entity = GetEntity(recordId);
        entity.SetEndDate(endDate);

        return Activator.CreateInstance(typeof(T), entity) as T;
    }
}
