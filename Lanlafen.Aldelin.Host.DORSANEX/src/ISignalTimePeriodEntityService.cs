/*
 * Gets, updates and deletes signal time period entities by exchanging DTOs, and Update returns the
 * stored entity.
 */
using DORSANEX.Core.Exceptions;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ISignalTimePeriodEntityService
    {
        SignalTimePeriodDto Get(long id);
        SignalTimePeriodEntity Update(SignalTimePeriodDto dto);
        void Delete(long id);
    }
}
