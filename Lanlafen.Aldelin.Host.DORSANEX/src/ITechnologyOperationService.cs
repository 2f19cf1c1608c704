/*
 * Contract for managing technology operations inside stages: their lifecycle and position, the
 * control program versions and work centers bound to them, and the indicators they can use.
 * Operations are addressed by long ids throughout, and Create takes the key of the owning stage.
 */
using System;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface ITechnologyOperationService
{
    TechnologyOperationItem Get(long operationId);

    TechnologyOperationItem Create(long stageKey, CreateTechnologyOperationRequest operationItem);

    TechnologyOperationItem Update(TechnologyOperationItem item);

    long Remove(long operationId);

    bool Reorder(long key, int order);

    /// <summary>
    /// Takes both the target stage key and a position within it, so one call both moves the
    /// operation and sets its order.
    /// </summary>
    bool MoveToStage(long operationKey, long stageKey, int order);

    GridRequestResult<TechnologyControlProgramOperationModel> GetOperationProgramItems(long operationId, GridRequestOptions gridOptions);

    void SetProgramForOperation(long operationId, long programVersionId, long[] workCenterIds);

    bool SetOperationTime(long id, TimeSpan duration);

    string[] GetIndicatorsNames(long operationId);
    GridRequestResult<TechnologyOperationIndicatorGroupModel> GetAvailableIndicators(
	    long operationId,
	    GridRequestOptions gridOptions
	    );

	TechnologyOperationWorkCenterGroupModel[] GetAvailableWorkCenters(long operationId);
}
