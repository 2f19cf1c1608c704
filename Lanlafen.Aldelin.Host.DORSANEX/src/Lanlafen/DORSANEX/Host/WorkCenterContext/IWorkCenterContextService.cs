using System;
using System.Net;
using Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;

namespace Lanlafen.DORSANEX.Host.WorkCenterContext
{
    /// <summary>
    /// Per-work-center custom data and a cache of typed objects attached to a work center.
    /// </summary>
    public interface IWorkCenterContextService
    {
        object GetCustomData(long workCenterId);

        /// <summary>
        /// Result is reported as an HTTP status; merge warnings come back through the out array,
        /// not as an exception.
        /// </summary>
        HttpStatusCode UpdateWorkCenterCustomData(long workCenterId, string customDataJson,
            out MergeRuleViolation[] warnings);

        /// <summary>
        /// Cached object is keyed by work center and type T; factory builds it when no entry
        /// exists.
        /// </summary>
        T GetOrAddProp<T>(long workCenterId, Func<T> factory) where T : class;
        /// <summary>
        /// Drops the cached T for this work center so the next GetOrAddProp calls the factory
        /// again.
        /// </summary>
        void InvalidateProp<T>(long workCenterId) where T : class;

        /// <summary>
        /// The latest main program records of the work center's channel, newest first.
        /// </summary>
        ProgramRecordContextModel[] GetLastProgramRecords(long workCenterId, int channel);

        /// <summary>
        /// The latest subprogram records of the work center's channel, newest first.
        /// </summary>
        SubprogramRecordContextModel[] GetLastSubprogramRecords(long workCenterId, int channel);

        /// <summary>
        /// The work center's jobs in progress on the channel (or on no particular channel).
        /// </summary>
        ActiveJobContextModel[] GetActiveJobs(long workCenterId, int channel);
    }
}
