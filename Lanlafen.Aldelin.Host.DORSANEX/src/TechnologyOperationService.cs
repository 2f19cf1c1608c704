/*
 * Handles technology operations over a database session. Each public method loads the operation or
 * stage it needs by key, changes entity properties in place, and maps the result back through the
 * editor data mapper. Operations hold an Order position within their stage. Remove, Reorder and
 * MoveToStage keep those positions contiguous by running bulk Set/Update shifts on the stage's
 * other operations. NC program operations link stage equipment to control program versions, and
 * data input operations take their indicators from the stage's equipment and its work centre
 * groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.BulkOperations;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TechnologyOperationService(IDatabaseContext dbContext
    , ITechnologyEditorDataMapper technologyEditorDataProvider
    , ITechnologyStageService stageService) : ITechnologyOperationService
{
    public TechnologyOperationItem Get(long technologyOperationId)
    {
        var technologyOperation = dbContext.Session.Query.Single<TechnologyOperation>(technologyOperationId);
        return technologyEditorDataProvider.GetTechnologyOperationItem(technologyOperation);
    }

    /// <summary>
    /// Picks the concrete operation class from the request category, and any category other than
    /// the four handled ones throws ArgumentOutOfRangeException. The new operation is built against
    /// the loaded stage and mapped at once, with no SaveChanges call here.
    /// </summary>
    public TechnologyOperationItem Create(long stageKey, CreateTechnologyOperationRequest operationItem)
    {
        var stage = dbContext.Session.Query.Single<TechnologyStage>(stageKey);

        TechnologyOperation newOperation = operationItem.Category switch
        {
            TechnologyOperationCategory.Text => new TextTechnologyOperation(operationItem.Name, stage),
            TechnologyOperationCategory.NcProgram => new NCProgramTechnologyOperation(operationItem.Name, stage),
            TechnologyOperationCategory.QualityControl => new QualityControlTechnologyOperation(operationItem.Name, stage),
            TechnologyOperationCategory.DataInput => new DataInputTechnologyOperation(operationItem.Name, stage),
            _ => throw new ArgumentOutOfRangeException()
        };
        newOperation.Description = operationItem.Description;
        return technologyEditorDataProvider.GetTechnologyOperationItem(newOperation);
    }

    public TechnologyOperationItem Update(TechnologyOperationItem item)
    {
        var operation = dbContext.Session.Query.Single<TechnologyOperation>(item.Id);
        switch (operation)
        {
            // For data input operations the existing input fields are removed and saved first, so
            // the fields built from the request replace the old set instead of being added to it.
            case DataInputTechnologyOperation dataInputOperation:
                var fieldsToRemove = dataInputOperation.Fields.ToArray();
                dbContext.Session.Remove(fieldsToRemove);
                dbContext.Session.SaveChanges();

                foreach (var field in item.InputFields)
                {
                    technologyEditorDataProvider.GetTechnologyOperationInputField(field, dataInputOperation);
                }
                break;

            case TextTechnologyOperation textOperation:
                textOperation.Text = item.Text;
                break;
        }

        // These common fields are set for every operation type; categories other than data input
        // and text get no type-specific handling.
        operation.Name = item.Name;
        operation.Description = item.Description;
        operation.Type = item.Type;
        // The item carries duration in milliseconds, so 90000 becomes 1 minute 30 seconds.
        operation.Duration = TimeSpan.FromMilliseconds(item.Duration);
        
        dbContext.Session.SaveChanges();
        return technologyEditorDataProvider.GetTechnologyOperationItem(operation);
    }

    public long Remove(long operationId)
    {
        var operation = dbContext.Session.Query.Single<TechnologyOperation>(operationId);
        var order = operation.Order;

        // Closes the gap left by the removed operation: with orders 1, 2, 3, 4 and order 2
        // removed, the operations at 3 and 4 move down to 2 and 3.
        operation.Stage.Operations
            .Where(op => op.Order > order)
            .Set(op => op.Order, op => op.Order - 1)
            .Update();

        operation.Remove();
        return operationId;
    }

    public GridRequestResult<TechnologyControlProgramOperationModel> GetOperationProgramItems(long operationId, GridRequestOptions gridOptions)
    {
        var operation = dbContext.Session.Query.Single<NCProgramTechnologyOperation>(operationId);
        var workCenterItems = stageService.GetStageWorkCenterItems(operation.Stage.Id);
        // Keys each program association by its equipment id, or by its group id when no equipment
        // is set, so it can match the ids of the stage's work center items; ToDictionary throws if
        // two associations share a key.
        var equipmentPrograms = operation.EquipmentPrograms.ToDictionary(
            a => a.TechnologyStageEquipment.Equipment != null ? a.TechnologyStageEquipment.Equipment.Id : a.TechnologyStageEquipment.Group.Id,
            a => a.VersionOfControlProgram
        );
        var result = new List<TechnologyControlProgramOperationModel>();
        foreach (var workCenterItem in workCenterItems)
        {
            var item = new TechnologyControlProgramOperationModel
            {
                Id = workCenterItem.Id,
                Name = workCenterItem.Name,
                Type = workCenterItem.Type,
                Path = workCenterItem.Path
            };
            // Work centres with no assigned program are still listed, with their program fields
            // left unset.
            if (equipmentPrograms.TryGetValue(item.Id, out var controlProgram))
            {
                item.ProgramKey = controlProgram.ControlProgram.Id;
                item.ProgramName = controlProgram.ControlProgram.Name;
                item.VersionNumber = controlProgram.VersionNumber;
            }
            result.Add(item);
        }

        return result.AsQueryable().ToGridRequestResult(gridOptions);
    }

    public bool Reorder(long key, int order)
    {
        var technologyOperation = dbContext.Session.Query.Single<TechnologyOperation>(key);
        var oldOrder = technologyOperation.Order;
        if (oldOrder == order)
            return false;

        // Shifts only the operations between the old and new positions before the operation takes
        // the target order. Moving from 2 to 5 decrements orders 3, 4 and 5 to 2, 3 and 4, and
        // moving from 5 to 2 increments orders 2, 3 and 4 to 3, 4 and 5.
        if (oldOrder < order)
            technologyOperation.Stage.Operations
                .Where(op => op.Order > oldOrder && op.Order <= order)
                .Set(op => op.Order, op => op.Order - 1)
                .Update();
        else
            technologyOperation.Stage.Operations
                .Where(op => op.Order < oldOrder && op.Order >= order)
                .Set(op => op.Order, op => op.Order + 1)
                .Update();

        technologyOperation.Order = order;
        return true;
    }

    public bool MoveToStage(long operationKey, long stageKey, int order)
    {
        var technologyOperation = dbContext.Session.Query.Single<TechnologyOperation>(operationKey);
        var technologyStage = dbContext.Session.Query.Single<TechnologyStage>(stageKey);

        // Operations move only between stages of the same technology version; otherwise nothing
        // changes and false is returned.
        if (technologyStage.TechnologyVersion != technologyOperation.Stage.TechnologyVersion)
            return false;
        // Within the same stage the move is just a reorder.
        if (technologyOperation.Stage == technologyStage)
            return Reorder(operationKey, order);

        var oldOrder = technologyOperation.Order;
        // Closes the gap in the source stage, then opens a slot in the target stage: with target
        // order 3, operations at 3 and above move up by one before the operation is attached
        // there.
        technologyOperation.Stage.Operations
            .Where(op => op.Order > oldOrder)
            .Set(op => op.Order, op => op.Order - 1)
            .Update();

        technologyStage.Operations
            .Where(op => op.Order >= order)
            .Set(op => op.Order, op => op.Order + 1)
            .Update();

        technologyOperation.SetStage(technologyStage);
        technologyOperation.Order = order;
        return true;
    }

    public void SetProgramForOperation(long operationId, long programVersionId, long[] structureIds)
    {
        // A null or empty structure list leaves the operation untouched.
        if (structureIds is not { Length: > 0 })
            return;

        var operation = dbContext.Session.Query.Single<NCProgramTechnologyOperation>(operationId);
        var program = dbContext.Session.Query.Single<VersionOfControlProgram>(programVersionId);

        // Maps each stage equipment by its equipment id, or by its group id when no equipment is
        // set, so the caller's structure ids can match either; a later entry with the same id
        // overwrites an earlier one.
        var stageEquipments = new Dictionary<long, TechnologyStageEquipment>();

        foreach (var procedureStageEquipment in operation.Stage.StageEquipments)
        {
            if (procedureStageEquipment.Equipment != null)
                stageEquipments[procedureStageEquipment.Equipment.Id] = procedureStageEquipment;
            else
                stageEquipments[procedureStageEquipment.Group.Id] = procedureStageEquipment;
        }

        // Ids in structureIds that match no stage equipment are ignored.
        var structures = stageEquipments
            .Where(p => structureIds.Contains(p.Key))
            .Select(p => p.Value);

        foreach (var stageEquipment in structures.ToHashSet())
        {
            // An existing association for the stage equipment is reused and gets the new program
            // version; otherwise a new one is created. SingleOrDefault throws if the operation has
            // more than one association for the same stage equipment.
            var obj = operation.EquipmentPrograms.SingleOrDefault(o => o.TechnologyStageEquipment == stageEquipment)
                      ?? new NCProgramEquipmentTechnologyOperationAssociation(operation, stageEquipment, program);

            obj.VersionOfControlProgram = program;
        }
    }

    public bool SetOperationTime(long id, TimeSpan duration)
    {
        // Unlike the other lookups this uses SingleOrDefault, so an unknown id returns false
        // instead of throwing.
        var o = dbContext.Session.Query.SingleOrDefault<TechnologyOperation>(id);
        if (o == null)
            return false;
        o.Duration = duration;
        return true;
    }

    /// <summary>
    /// Collects the indicator names of each stage equipment's equipment, keeping duplicates when
    /// several pieces of equipment share a name.
    /// </summary>
    public string[] GetIndicatorsNames(long operationId) =>
        dbContext.Session.Query.Single<DataInputTechnologyOperation>(operationId).Stage.StageEquipments
            .SelectMany(x => x.Equipment!.Indicators)
            .Select(x => x.Name)
            .ToArray();

    /// <summary>
    /// Builds one model per indicator per work centre, taking work centres both from each stage
    /// equipment's group and from its equipment, with duplicates merged. The operation is loaded on
    /// call, while the projection runs only when the result is enumerated.
    /// </summary>
    private IEnumerable<TechnologyOperationIndicatorModel> GetIndicators(long operationId)
    {
        var operation = dbContext.Session.Query.Single<DataInputTechnologyOperation>(operationId);

        var structures = operation.Stage.StageEquipments
            .SelectMany(stage => stage.Group.WorkCentres)
            .Union(operation.Stage.StageEquipments.Select(stage => stage.Equipment))!
            .Distinct();

        return structures.SelectMany(workCenter => workCenter.Indicators.Select(indicator => new TechnologyOperationIndicatorModel
        {
            Id = indicator.Id,
            Name = indicator.Name,
            WorkCenterId = workCenter.Id,
            WorkCenterName = workCenter.Name
            
        })).AsEnumerable();
    }

    public GridRequestResult<TechnologyOperationIndicatorGroupModel> GetAvailableIndicators(long operationId, GridRequestOptions gridOptions)
    {
        // Groups by indicator name, so an indicator present on several work centres becomes one
        // row holding each work centre's entry.
        var items = GetIndicators(operationId)
            .GroupBy(item => item.Name, item => item)
            .Select(group => new TechnologyOperationIndicatorGroupModel
            {
                Name = group.Key,
                Items = group.ToArray()
            });
        return items.AsQueryable().ToGridRequestResult(gridOptions);
    }

    public TechnologyOperationWorkCenterGroupModel[] GetAvailableWorkCenters(long operationId)
    {
        // Groups the same indicator entries the other way round, one group per work centre listing
        // its indicators.
        var items = GetIndicators(operationId)
            .GroupBy(item => new { item.WorkCenterId, item.WorkCenterName }, item => item)
            .Select(group => new TechnologyOperationWorkCenterGroupModel
            {
                Id = group.Key.WorkCenterId,
                Name = group.Key.WorkCenterName,
                Indicators = group.ToArray()
            })
            .ToArray();
        return items;
    }
}
