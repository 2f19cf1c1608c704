/*
 * Models a production confirmation: accepted, unknown and rejected quantities, the machined-part
 * count and cutting time, with an optional linked program record. When a program record is
 * present, the constructor copies its product, program, operation and technology details into flat
 * properties once. Later changes to ProgramRecord do not refresh these properties. The entity
 * constructor wraps the entity's program record in a new ProcessingProgramRecordModel.
 */
using System;
using DORSANEX.Core;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProductionConfirmRecordModel : EventLogBaseAbstractModel, ICloneable
    {
        public override string EventLogId { get => "ProductionConfirm"; internal set { } }

        public long WorkCenterId { get; set; }
        public ProcessingProgramRecordModel ProgramRecord { get; set; }
        public decimal RejectedQuantity { get; set; }
        public decimal UnknownQuantity { get; set; }
        public decimal AcceptedQuantity { get; set; }

        /// <summary>
        /// The sum of the three quantities; for example, 8 accepted, 1 unknown and 2 rejected give
        /// 11.
        /// </summary>
        public decimal Quantity => RejectedQuantity + UnknownQuantity + AcceptedQuantity;
        public int TotalNumberOfMachinedParts { get; set; }
        public TimeSpan CuttingTime { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public long? ProductId { get; set; }
        public string ProgramName { get; set; }
        public string TechnologyVersionName { get; set; }
        public string OperationName { get; set; }

        public object Clone()
        {
            // The constructor copies the product fields from ProgramRecord, and then the
            // initializer, which runs afterwards, overwrites them with this instance's values.
            // ProgramRecord is shared rather than copied, and WorkCenterId is not carried over, so
            // it is 0 in the copy.
            return new ProductionConfirmRecordModel(Id, DriverIdentifier, Number, StartDate, TotalNumberOfMachinedParts, CuttingTime, AcceptedQuantity, UnknownQuantity, RejectedQuantity, ProgramRecord)
            {
                ProductCode = ProductCode,
                ProductName = ProductName,
                ProductId = ProductId,
                ProgramName = ProgramName,
                TechnologyVersionName = TechnologyVersionName,
                OperationName = OperationName,
            };
        }

        public ProductionConfirmRecordModel(ProductionConfirmRecord record) :
            this(
                record.Id,
                record.Equipment.DriverIdentifier,
                record.Number,
                record.TimeStamp,
                record.TotalNumberOfMachinedParts,
                record.CuttingTime,
                record.AcceptedQuantity,
                record.UnknownQuantity,
                record.RejectedQuantity,
                record.ProgramRecord != null ? new ProcessingProgramRecordModel(record.ProgramRecord) : null)
        {
        }

        /// <summary>
        /// Passes an empty driver state identifier and uses the timestamp as both start and end, so
        /// the record covers a single instant.
        /// </summary>
        public ProductionConfirmRecordModel(long id, Guid driverIdentifier, int number, DateTimeOffset startDate,
            int totalNumberOfMachinedParts,
            TimeSpan cuttingTime,
            decimal acceptedQuantity, decimal unknownQuantity, decimal rejectedQuantity, ProcessingProgramRecordModel programRecord)
            : base(id, driverIdentifier, Guid.Empty, number, startDate, startDate)
        {
            TotalNumberOfMachinedParts = totalNumberOfMachinedParts;
            CuttingTime = cuttingTime;
            AcceptedQuantity = acceptedQuantity;
            UnknownQuantity = unknownQuantity;
            RejectedQuantity = rejectedQuantity;
            ProgramRecord = programRecord;
            if (programRecord != null)
            {
                // ProductId is null when the program record has no product version.
                ProductId = programRecord.ProductVersion?.Product.Id;
                ProductCode = programRecord.ProductCode;
                ProductName = programRecord.ProductName;
                ProgramName = programRecord.MainProgram;                
                OperationName = programRecord.OperationName;                
                TechnologyVersionName = programRecord.TechnologyVersionName;                
            }
        }
    }
}
