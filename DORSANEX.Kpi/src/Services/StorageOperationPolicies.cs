/*
 * Static rules for choosing which storage operations run. GetOpsToRun picks one operation per
 * storage, the one with the highest priority. HasNoSuspendingOperations checks those picks for one
 * configuration against OperationShouldSuspendContext. GetNextOpForStorage chooses what follows on
 * a storage by lowest id, not by priority.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;
using Microsoft.Extensions.Logging;
using System.Linq;

namespace DORSANEX.Kpi.Services
{
    public static class StorageOperationPolicies
    {
        /// <summary>
        /// True only when the context matches both the configuration id and the storage id and the
        /// operation's flag is set; a null context gives false.
        /// </summary>
        public static bool OperationShouldSuspendContext(StorageOperation operation, Contracts.Configuration context) =>
            context != null
            && operation.ConfigurationId == context.Id
            && operation.StorageId == context.StorageId
            && operation.ShouldSuspendContext;

        // Grouping by StorageId and giving the most prioritary operation for each.
        // LINQ blows up for some reason if the entire thing is written as a single expression.
        public static StorageOperation[] GetOpsToRun(IReadRepository<StorageOperation> operationsRepository, ILogger logger)
        {
            // AsEnumerable moves the grouping into memory, so every operation is loaded. For
            // example, storage 1 with priorities 3 and 7 yields the priority 7 operation; on a
            // tie, the first in query order wins.
            var result = operationsRepository.Get()
                .AsEnumerable()
                .GroupBy(op => op.StorageId)
                .Select(g => g.OrderByDescending(op => op.Priority).FirstOrDefault())
                .ToArray();
            logger.LogInformation("Storage operations ready to run: {operationIds}", string.Join(", ", result.Select(op => op.Id)));
            return result;
        }

        /// <summary>
        /// Returns null when the storage has no operations left.
        /// </summary>
        public static StorageOperation GetNextOpForStorage(long completedStorageId, IReadRepository<StorageOperation> operationsRepository) =>
            operationsRepository.Get()
                .Where(op => op.StorageId == completedStorageId)
                .OrderBy(op => op.Id)
                .FirstOrDefault();

        /// <summary>
        /// True when the configuration has no selected operations, since All is true on an empty
        /// sequence; each call also logs through GetOpsToRun.
        /// </summary>
        public static bool HasNoSuspendingOperations(IReadRepository<StorageOperation> operationsRepository, Contracts.Configuration cfg, ILogger logger) =>
            GetOpsToRun(operationsRepository, logger)
                .Where(op => op.ConfigurationId == cfg.Id)
                .All(op => !OperationShouldSuspendContext(op, cfg));
    }
}
