/*
 * Wraps a named transaction with one entry point, which hands MachineModeEventInfo to
 * MachineModeEventHandler using MachineModeEventState. The entry point is exposed as Entry, and
 * the transaction itself is exposed as the source of the repository commands it produces.
 */
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using DORSANEX.Core.Repository.Commands;
using DORSANEX.Adapter.Core.EventHandlers.MachineMode;
using Lanlafen.DORSANEX.EventManager;

namespace DORSANEX.Adapter.Core.Pipeline
{
    public class MachineModePipelineBlock: BasePipelineBlock<MachineModeEventInfo, IRepositoryCommand>
    {
        private readonly TransactionPipelineBlock transaction;
        private readonly IPipelineBlockTarget<MachineModeEventInfo> transactionEntry;

        public MachineModePipelineBlock(TransactionPipelineBlockFactory transactionFactory, CumulativeQueueBlockOptions options)
        {
            transaction = transactionFactory.Build("Machine mode", options);
            transactionEntry = transaction.AddEntryPoint<MachineModeEventInfo, MachineModeEventState, MachineModeEventHandler>();
        }

        protected override IPipelineBlockTarget<MachineModeEventInfo> Entry => transactionEntry;
        /// <summary>
        /// Exit is the whole transaction, not its entry point, so downstream blocks receive the
        /// transaction's IRepositoryCommand output.
        /// </summary>
        protected override IPipelineBlockSource<IRepositoryCommand> Exit => transaction;
    }
}
