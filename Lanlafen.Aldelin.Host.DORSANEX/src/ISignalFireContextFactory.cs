/*
 * Expands one signal firing into a sequence of fire contexts.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ISignalFireContextFactory
    {
        IEnumerable<SignalFireContext> Create(Signal signal, FireEventInfo fireInfo);
    }
}
