/*
 * Lets a component have its Microsoft.Extensions.Logging logger assigned through a settable
 * property.
 */
using Microsoft.Extensions.Logging;

namespace DORSANEX.Kpi.Runtime.Dataflow
{
    public interface ILoggable
    {
        ILogger Logger { get; set; }
    }
}
