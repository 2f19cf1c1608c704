/*
 * Creates, loads and closes machine mode records and hands each back wrapped in a caller-chosen
 * type T. T must have a public constructor taking a MachineModeRecord, because every method builds
 * its result with Activator.CreateInstance(typeof(T), entity). Loading and closing share
 * GetEntity, which throws when no record has the given id.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MachineModeRecordService : IMachineModeRecordService
{
    protected MachineModeRecord GetEntity(long id)
    {
        var entity =
            Query.All<MachineModeRecord>().FirstOrDefault(r => r.Id == id);

        if (entity == null)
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

    public T Create<T>(MachineModeEventInfo eventInfo)
        where T : class
    {
        // A record created from an event has no end date; Close sets it later.
        return Create<T>(
            eventInfo.Mode,
            eventInfo.DriverIdentifier,
            eventInfo.DriverStateIdentifier,
            eventInfo.Number,
            eventInfo.TimeStamp);
    }

    public T Create<T>(
        MachineMode mode,
        Guid driverIdentifier,
        Guid driverStateIdentifier,
        int number,
        DateTimeOffset startDate,
        DateTimeOffset? endDate = null)
        where T : class
    {
        var entity = new MachineModeRecord(
            mode,
            driverIdentifier,
            driverStateIdentifier,
            number,
            startDate,
            endDate);

        return Activator.CreateInstance(typeof(T), entity) as T;
    }

    public T Close<T>(long recordId, DateTimeOffset endDate)
        where T : class
    {
        var entity = GetEntity(recordId);
        // Close only changes the end date; the mode, driver identifiers and start date stay as
        // loaded.
        entity.SetEndDate(endDate);

        return Activator.CreateInstance(typeof(T), entity) as T;
    }
}
