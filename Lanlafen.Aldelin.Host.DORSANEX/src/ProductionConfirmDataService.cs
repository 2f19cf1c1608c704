/*
 * Records production confirmations and answers queries over stored confirmation records. The
 * constructor creates one timer whose action is a normative production collector that is handed
 * this service, and callers start and complete that timer per program record id through the timer
 * service. The query methods start from Get, which keeps only records matching their equipment's
 * counting type, while GetAll returns every record unfiltered. The list and async readers narrow
 * that set by equipment, channel and an inclusive time window.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProductionConfirmDataService: IProductionConfirmDataService
    {
        private readonly CustomTimer<long> timer;
        private readonly ICustomTimerService customTimerService;

        public ProductionConfirmDataService(IIndicatorContext indicatorContext, ILogger<ProductionConfirmDataService> logger, ISystemSessionExecutor sessionExecutor, ICustomTimerService customTimerService)
        {
            // The collector receives this service, so its timer callbacks can call back into the
            // confirm and query methods here.
            var action = new NormativeProductionCollector(sessionExecutor, indicatorContext, logger, this);
            this.customTimerService = customTimerService;
            // The timer is created once per service instance and shared by every program record id
            // passed to Start and CompleteAsync.
            this.timer = customTimerService.Create(action, logger);
        }

        public void ConfirmNormativeProduction(Equipment equipment, int channel, ProcessingProgramRecord? processingProgram, Quantity quantity, DateTimeOffset timeStamp, TimeSpan normalizedDuration, TimeSpan full)
        {
            // An empty quantity returns before any record is built, so zero production yields no
            // confirmation.
            if(quantity.IsEmpty)
            {
                return;
            }
            
            // Counting type is fixed to ByNorm, so Get only returns this record while its
            // equipment is also set to ByNorm.
            var model = new ProductionConfirmRecord(equipment, channel, timeStamp, 0, full, ReleaseCountingType.ByNorm, quantity.Accepted, quantity.Undefined, quantity.Rejected)
            {
                ProgramRecord = processingProgram,
                NormalizedDuration = normalizedDuration
            };
        }

        public void StartCollectingNormativeProduction(long programRecordId)
        {
            customTimerService.Start(timer, programRecordId);
        }

        public Task StopCollectingNormativeProductionAsync(long programRecordId)
        {
            return customTimerService.CompleteAsync(timer, programRecordId);
        }

        public IQueryable<ProductionConfirmRecordQuantity> GetQuantityQuery()
        {
            // Sums per program record and equipment pair, counting accepted plus unknown and
            // leaving rejected out; accepted 5, unknown 2 and rejected 1 give a total of 7.
            return Get()
                .GroupBy(x => new {ProgramRecordId = x.ProgramRecord.Id, EquipmentId = x.Equipment.Id})
                .Select(x => new ProductionConfirmRecordQuantity
                {
                    EquipmentId = x.Key.EquipmentId,
                    ProgramRecordId = x.Key.ProgramRecordId,
                    TotalQuantity = x.Sum(w => w.AcceptedQuantity + w.UnknownQuantity)
                });
        }

        public IQueryable<ProductionConfirmRecord> Get()
        {
            // If an equipment's counting type changes, its records of the other type drop out of
            // every query built on this method.
            return Query.All<ProductionConfirmRecord>().Where(x => (int) x.ReleaseCountingType == (int) x.Equipment.ReleaseCountingType);
        }

        public List<ProductionConfirmRecordModel> Get(long equipmentId, int channel, DateTimeOffset from, DateTimeOffset until)
        {
            // Both time bounds are inclusive, and Number is matched against the channel.
            return Get()
                .Where(e => e.TimeStamp >= from && e.TimeStamp <= until)
                .Where(x => x.Number == channel && x.Equipment.Id == equipmentId)
                .Select(x => new ProductionConfirmRecordModel(x))
                .ToList();
        }

        public async Task<IReadOnlyList<ProductionConfirmRecordModel>> GetAsync(
            long equipmentId,
            int channel,
            DateTimeOffset from,
            DateTimeOffset until,
            System.Threading.CancellationToken cancellationToken)
        {
            // Applies the same filters as the synchronous overload but materializes asynchronously
            // into an array, honouring the cancellation token.
            return await Get()
                .Where(e => e.TimeStamp >= from && e.TimeStamp <= until)
                .Where(x => x.Number == channel && x.Equipment.Id == equipmentId)
                .Select(x => new ProductionConfirmRecordModel(x))
                .ToArrayAsync(cancellationToken);
        }

        public IQueryable<ProductionConfirmRecord> GetAll()
        {
            // Unlike Get, this skips the counting-type filter and returns records of every type.
            return Query.All<ProductionConfirmRecord>();
        }
    }
}
