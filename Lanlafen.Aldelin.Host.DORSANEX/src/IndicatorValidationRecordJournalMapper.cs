/*
 * Turns an IndicatorValidationRecord entity into its journal view model, copying the scalar fields
 * and reducing each optional related entity to its Id. The mapping is held as an expression tree
 * rather than a compiled delegate, and MapperBase receives it through the MapExpression override.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class IndicatorValidationRecordJournalMapper : MapperBase<IndicatorValidationRecord, IndicatorValidationRecordJournalViewModel>
    {
        protected override Expression<Func<IndicatorValidationRecord, IndicatorValidationRecordJournalViewModel>> MapExpression =>
            entity => new IndicatorValidationRecordJournalViewModel
            {
                Id = entity.Id,
                DriverIdentifier = entity.DriverIdentifier,
                Channel = entity.Channel,
                StartDate = entity.StartDate,
                EndDate = entity.EndDate,
                ThresholdValue = entity.ThresholdValue,
                ProgramRecordId = entity.ProgramRecord != null ? entity.ProgramRecord.Id : null,
                SubprogramRecordId = entity.SubprogramRecord != null ? entity.SubprogramRecord.Id : null,
                ControlProgramVersionId = entity.ControlProgramVersion != null ? entity.ControlProgramVersion.Id : null,
                SubprogramId = entity.Subprogram != null ? entity.Subprogram.Id : null,
                IndicatorId = entity.Indicator != null ? entity.Indicator.Id : null,
                ParameterId = entity.Parameter != null ? entity.Parameter.Id : null,
                ThresholdDescriptorId = entity.ThresholdDescriptor != null ? entity.ThresholdDescriptor.Id : null,
                ThresholdSeverity = entity.ThresholdDescriptor != null ? entity.ThresholdDescriptor.Severity : null
            };
    }
}
