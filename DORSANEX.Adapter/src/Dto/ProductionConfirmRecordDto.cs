/*
 * Records a production confirmation for one channel: the counting type, the equipment and
 * processing program record it applies to, and the quantities produced. The constructor fixes the
 * channel, counting type and both references. It then hands the quantity, timestamp, cutting time
 * and part count to ReplaceQuantity, which is also the only way to change them later.
 * TotalProduction is derived on each read from the three stored quantities.
 */
#region

using DORSANEX.Adapter.Dto.Contracts;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;
using Lanlafen.Aldelin.Host.DORSANEX;
using System;

#endregion

namespace DORSANEX.Adapter.Dto
{
    /// <summary>
    ///     Подтверждение производства
    /// </summary>
    public class ProductionConfirmRecordDto : IChannelOwner, IIdContainer
    {
        #region ctor

        public ProductionConfirmRecordDto(int channel,
                                          ReleaseCountingType releaseCountingType,
                                          EquipmentDto equipment,
                                          ProcessingProgramRecordDto processingRecord,
                                          Quantity quantity,
                                          int totalNumberOfMachinedParts,
                                          DateTimeOffset timeStamp,
                                          TimeSpan cuttingTime)
        {
            this.Channel = channel;
            this.ReleaseCountingType = releaseCountingType;
            this.Equipment = equipment;
            ProcessingRecord = processingRecord;
            // ReplaceQuantity takes its arguments in a different order from this constructor:
            // timeStamp comes before cuttingTime, and the part count comes last.
            ReplaceQuantity(quantity, timeStamp, cuttingTime, totalNumberOfMachinedParts);
        }

        private ProductionConfirmRecordDto()
        {
        }

        #endregion

        public int Channel { get; private set; }

        public ReleaseCountingType ReleaseCountingType { get; private set; }

        public EquipmentDto Equipment { get; private set; }

        public ProcessingProgramRecordDto ProcessingRecord { get; private set; }

        public long Id { get; private set; }

        public int TotalNumberOfMachinedParts { get; private set; }

        public DateTimeOffset TimeStamp { get; private set; }

        public TimeSpan CuttingTime { get; private set; }

        public decimal Accepted { get; private set; }

        public decimal Undefined { get; private set; }

        public decimal Rejected { get; private set; }

        /// <summary>
        /// For example, 10 accepted, 2 undefined and 1 rejected give 13.
        /// </summary>
        public decimal TotalProduction => Accepted + Undefined + Rejected;

        /// <summary>
        /// Overwrites all six values at once. Channel, counting type, equipment and processing
        /// record are left as they were.
        /// </summary>
        public void ReplaceQuantity(Quantity quantity, DateTimeOffset timeStamp, TimeSpan cuttingTime,
                                    int totalNumberOfMachinedParts)
        {
            TotalNumberOfMachinedParts = totalNumberOfMachinedParts;
            TimeStamp = timeStamp;
            CuttingTime = cuttingTime;

            Accepted = quantity.Accepted;
            Undefined = quantity.Undefined;
            Rejected = quantity.Rejected;
        }
    }
}
