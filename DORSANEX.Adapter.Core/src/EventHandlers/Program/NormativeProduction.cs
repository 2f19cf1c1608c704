/*
 * Starts or stops normative production collection for a processing-program record: ended records
 * stop it, records with no operation are refused, and all others start it.
 */
using System;
using System.Threading.Tasks;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Pipeline.Messages;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventHandlers.Program
{
    public class NormativeProduction : IMessageHandler<ProcessingProgramRecordDto>
    {
        private readonly IProductionConfirmDataService productionConfirmData;

        #region Public methods

        public Task HandleAsync(ProcessingProgramRecordDto message)
        {
            if (message == null)
            {
                // Errors are returned as faulted tasks rather than thrown, so callers only see
                // them when they await.
                return Task.FromException(new ArgumentNullException(nameof(message)));
            }
            // The end date is checked before the operation, so an ended record stops collection
            // even when it has no operation.
            if (message.EndDate.HasValue)
            {
                return productionConfirmData.StopCollectingNormativeProductionAsync(message.Id);
            }
            if (message.Operation == null)
            {
                return Task.FromException(new InvalidOperationException("It is impossible to start normative production for unclassified ProcessingProgramRecord"));
            }
            // Starting is a synchronous call, so a completed task is returned after it.
            productionConfirmData.StartCollectingNormativeProduction(message.Id);
            return Task.CompletedTask;
        }

        #endregion

        #region .ctor

        public NormativeProduction(IProductionConfirmDataService productionConfirmData)
        {
            this.productionConfirmData = productionConfirmData;
        }

        #endregion
    }
}
