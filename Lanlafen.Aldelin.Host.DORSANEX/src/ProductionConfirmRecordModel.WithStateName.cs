/*
 * Models a production confirmation, meaning parts reported as accepted, unknown or rejected at a
 * single point in time. The record constructor wraps the optional program record in a
 * ProcessingProgramRecordModel, and the main constructor copies product and program details from
 * it. The event-log key is fixed, and the class is always Production. Clone rebuilds the model and
 * then reapplies the product fields directly.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Represents business logic support for <see cref="ProductionConfirmRecord"/>
/// </summary>
public class ProductionConfirmRecordModel: EventLogBaseAbstractModel, ICloneable
{
    public override string EventLogId
    {
        get { return "ProductionConfirm"; }
        // Assignments are ignored, so EventLogId and StateName always stay "ProductionConfirm".
        internal set {}
    } 
    public override string StateName => EventLogId;

    public override int Order => 8;

    public override DriverDeviceClass Class => DriverDeviceClass.Production;

    /// <summary>
    /// For example, 10 accepted, 2 unknown and 1 rejected give 13. This total is separate from
    /// TotalNumberOfMachinedParts.
    /// </summary>
    public decimal Quantity => RejectedQuantity + UnknownQuantity + AcceptedQuantity;

    /// <summary>
    /// The constructor only fills product fields from a non-null program record, so the initializer
    /// copies them again and keeps any values set directly. The ProgramRecord instance is shared
    /// with the clone.
    /// </summary>
    public object Clone()
    {
            return new ProductionConfirmRecordModel(Id, DriverIdentifier, Number, StartDate, TotalNumberOfMachinedParts,
            CuttingTime, AcceptedQuantity, UnknownQuantity, RejectedQuantity, ProgramRecord){
            ProductCode = ProductCode,
            ProductName = ProductName,
            ProductId = ProductId,
            ProgramName = ProgramName,
            TechnologyVersionName = TechnologyVersionName,
                OperationName = OperationName
        };
    }

    public ProductionConfirmRecordModel(ProductionConfirmRecord record) : this(
            record.Id, record.Equipment.DriverIdentifier, record.Number, record.TimeStamp, record.TotalNumberOfMachinedParts,
            record.CuttingTime, record.AcceptedQuantity, record.UnknownQuantity, record.RejectedQuantity,
            record.ProgramRecord != null ? new ProcessingProgramRecordModel(record.ProgramRecord) : null)
    {
    }

    public ProductionConfirmRecordModel(long id, Guid driverIdentifier, int number, 
        DateTimeOffset startDate, int totalNumberOfMachinedParts, TimeSpan cuttingTime, decimal acceptedQuantity, 
        decimal unknownQuantity, decimal rejectedQuantity, ProcessingProgramRecordModel programRecord)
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
            // ProductId stays null when the program record has no ProductVersion.
            ProductId = programRecord.ProductVersion?.Product.Id;
            ProductCode = programRecord.ProductCode;
            ProductName = programRecord.ProductName;
            ProgramName = programRecord.MainProgram;
            OperationName = programRecord.OperationName;
            TechnologyVersionName = programRecord.TechnologyVersionName;
        }
    }
}
