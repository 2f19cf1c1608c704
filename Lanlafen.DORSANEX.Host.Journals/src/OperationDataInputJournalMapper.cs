using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

/// <summary>
/// Maps an operator's data input item to a row of the operation data input journal: the job and
/// work center of the operation run, the technology version and operation, the cycle, the product
/// version of a production job, the input field with its value and the operator who entered it.
/// </summary>
public class OperationDataInputJournalMapper<TDto> : MapperBase<DataInputItem, TDto>
    where TDto : class, IOperationDataInputJournalModel, new()
{
    protected override Expression<Func<DataInputItem, TDto>> MapExpression =>
      entity => new TDto {
          Id = entity.Id,
          Timestamp = entity.Timestamp,
          JobName = entity.DataInputJobTechnologyOperationRun.Job.Name,
          TechnologyVersionId = entity.DataInputJobTechnologyOperationRun.TechnologyOperation.Stage.TechnologyVersion.Id,
          TechnologyVersionName = entity.DataInputJobTechnologyOperationRun.TechnologyOperation.Stage.TechnologyVersion.Name,
          TechnologyOperationId = entity.DataInputJobTechnologyOperationRun.TechnologyOperation.Id,
          TechnologyOperationName = entity.DataInputJobTechnologyOperationRun.TechnologyOperation.Name,
          CycleNumber = entity.DataInputJobTechnologyOperationRun.CycleRun != null ? entity.DataInputJobTechnologyOperationRun.CycleRun.Order : 0,
          ProductVersionId = entity.DataInputJobTechnologyOperationRun.Job is ProductionJob && ((ProductionJob)entity.DataInputJobTechnologyOperationRun.Job).ProductVersion != null
              ? ((ProductionJob)entity.DataInputJobTechnologyOperationRun.Job).ProductVersion.Id
              : 0,
          ProductVersionName = entity.DataInputJobTechnologyOperationRun.Job is ProductionJob && ((ProductionJob)entity.DataInputJobTechnologyOperationRun.Job).ProductVersion != null
              ? ((ProductionJob)entity.DataInputJobTechnologyOperationRun.Job).ProductVersion.Name
              : null,
          DataInputFieldName = entity.Field.Name,
          DataInputValue = entity.Value,
          OperatorName = entity.Operator != null ? entity.Operator.DisplayName : null,
          WorkCenterId = entity.DataInputJobTechnologyOperationRun.Job.Equipment.Id,
          WorkCenterName = entity.DataInputJobTechnologyOperationRun.Job.Equipment.Name
      };
}
