/*
 * Maps a ProductionConfirmRecord entity to a TDto journal model through an expression tree.
 * Counts, quantities and durations are copied directly, and two related records are flattened into
 * plain fields.
 */
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductionConfirmRecordJournalMapper<TDto> : MapperBase<ProductionConfirmRecord, TDto>
    where TDto : class, IProductionConfirmRecordJournalModel, new()
{
    protected override System.Linq.Expressions.Expression<Func<ProductionConfirmRecord, TDto>> MapExpression
    {
        get
        {
            // Channel comes from the entity's Number and the program name from the linked program
            // record's MainProgram. The work-center id and name come from the Equipment
            // navigation.
            return entity => new TDto
            {
                Id = entity.Id,
                Channel = entity.Number,
                TimeStamp = entity.TimeStamp,
                TotalNumberOfMachinedParts = entity.TotalNumberOfMachinedParts,
                CuttingTime = entity.CuttingTime,
                ControlProgramName = entity.ProgramRecord.MainProgram,
                AcceptedQuantity = entity.AcceptedQuantity,
                UnknownQuantity = entity.UnknownQuantity,
                RejectedQuantity = entity.RejectedQuantity,
                ReleaseCountingType = entity.ReleaseCountingType,
                NormalizedDuration = entity.NormalizedDuration,
                WorkCenterId = entity.Equipment.Id,
                WorkCenterName = entity.Equipment.Name,
            };
        }
    }
}
