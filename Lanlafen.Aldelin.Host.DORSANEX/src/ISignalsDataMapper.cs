/*
 * Builds a SignalStateInfo from a signal together with department and equipment id lists.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ISignalsDataMapper
    {
        SignalStateInfo Map(Signal signal, IEnumerable<long> departments, IEnumerable<long> equipments);
    }
}
