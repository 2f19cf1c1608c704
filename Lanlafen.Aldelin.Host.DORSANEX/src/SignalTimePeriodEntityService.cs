/*
 * Reads, saves and deletes a signal's time periods, and after every save or delete reinitializes
 * the owning signal through the signal update service.
 */
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using DORSANEX.Core.DO.Exceptions;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalTimePeriodEntityService : ISignalTimePeriodEntityService
{
    private readonly ISignalUpdateService signalUpdateService;

    public SignalTimePeriodEntityService(ISignalUpdateService signalUpdateService)
    {
        this.signalUpdateService = signalUpdateService;
    }

    /// <summary>
    /// Unlike the Get methods of the signal, trigger and time-trigger services, a missing id here
    /// throws EntityNotFoundException instead of returning null.
    /// </summary>
    public SignalTimePeriodDto Get(long id)
    {
        var timePeriodEntity = Query.All<SignalTimePeriodEntity>().SingleOrDefault(e => e.Id == id);

        if (timePeriodEntity == null)
        {
            throw new EntityNotFoundException<SignalTimePeriodEntity>(id);
        }

        return new SignalTimePeriodDto(timePeriodEntity);
    }

    public SignalTimePeriodEntity Update(SignalTimePeriodDto dto)
    {
        var timePeriodEntity = Query.All<SignalTimePeriodEntity>().SingleOrDefault(e => e.Id == dto.Id);

        if (timePeriodEntity == null)
        {
            // A new period must name an existing signal; Single throws if dto.SignalId matches
            // none.
            var signalEntity = Query.All<SignalEntity>().Single(se => se.Id == dto.SignalId);

            timePeriodEntity = new SignalTimePeriodEntity(dto);
            signalEntity.TimePeriods.Add(timePeriodEntity);
        }
        else timePeriodEntity.Update(dto);

        signalUpdateService.InitializeSignal(timePeriodEntity.SignalEntity);
        return timePeriodEntity;
    }

    public void Delete(long id)
    {
        var timePeriodEntity = Query.SingleOrDefault<SignalTimePeriodEntity>(id);

        if (timePeriodEntity == null)
        {
            throw new EntityNotFoundException<SignalTimePeriodEntity>(id);
        }

        // The owning signal is captured before Remove so it can still be reinitialized after the
        // period is gone.
        var signalEntity = timePeriodEntity.SignalEntity;
        timePeriodEntity.Remove();

        signalUpdateService.InitializeSignal(signalEntity);
    }
}
