/*
 * Defines, as an expression tree, how a ProcessingProgramRecord entity becomes a journal model of
 * any type TDto that implements IProcessingProgramRecordJournalModel and has a parameterless
 * constructor. Related records (control program, product, technology and operation) are flattened
 * into text models and plain names, and the child items are reduced to their statuses.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProcessingProgramRecordJournalMapper<TDto> : MapperBase<ProcessingProgramRecord, TDto>
    where TDto : class, IProcessingProgramRecordJournalModel, new()
{
    /// <inheritdoc />
    protected override Expression<Func<ProcessingProgramRecord, TDto>> MapExpression
    {
        get
        {
            // An expression tree cannot hold the null-conditional operator, so each optional
            // version navigation is guarded by an explicit ternary that yields null. Channel takes
            // the entity's Number, and EventStatuses keeps only each item's Status.
            return entity => new TDto
            {
                Id = entity.Id,
                Channel = entity.Number,
                DriverIdentifier = entity.DriverIdentifier,
                DriverStateIdentifier = entity.DriverStateIdentifier,
                MainProgram = entity.MainProgram,
                EventStatuses = entity.Items.Select(x => x.Status),
                StartDate = entity.StartDate,
                EndDate = entity.EndDate,
                TotalTime = entity.TotalTime,
                MachineTime = entity.MachineTime,
                FinalStatus = entity.FinalStatus,
                SuitableVersionOfControlProgram = entity.SuitableVersionsOfControlProgram
                    .Select(x => new ControlProgramVersionTextModel(x.FileName, x.VersionNumber, x.ControlProgram.Name)),
                ControlProgramVersion = entity.VersionOfControlProgram != null ? 
                    new ControlProgramVersionTextModel(
                        entity.VersionOfControlProgram.FileName,
                        entity.VersionOfControlProgram.VersionNumber,
                        entity.VersionOfControlProgram.ControlProgram.Name) : null,
                ProductVersion = entity.ProductVersion != null ? 
                    new VersionTextModel(
                        entity.ProductVersion.VersionNumber,
                        entity.ProductVersion.Product.Name) : null,
                TechnologyVersion = entity.TechnologyVersion != null ? 
                    new VersionTextModel(entity.TechnologyVersion.VersionNumber,
                        entity.TechnologyVersion.Technology.Name) : null,
                AssessmentTime = entity.AssessmentTime,
                Operation = entity.Operation.Name,
                ControlProgramTag = entity.ControlProgramTag,
                ProductTag = entity.ProductTag,
                TechnologyTag = entity.TechnologyTag,
            };
        }
    }
}
