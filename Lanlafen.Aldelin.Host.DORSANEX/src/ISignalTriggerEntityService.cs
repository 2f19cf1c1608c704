/*
 * Gets, updates and deletes signal triggers by id, and Delete returns a string.
 */
using DORSANEX.Core.Exceptions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ISignalTriggerEntityService
    {
        SignalTriggerDto Get(long id);
        SignalTriggerEntity Update(SignalTriggerDto dto);
        string Delete(long id);
    }
}
