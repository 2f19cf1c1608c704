/*
 * Converts technology entities into editor view items: operations, stage details, stage equipment,
 * operation input fields, and the full editor tree for a technology id.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ITechnologyEditorDataMapper
    {
        TechnologyOperationItem GetTechnologyOperationItem(TechnologyOperation technologyOperation);
        TechnologyStageDetailItem GetTechnologyStageDetailItem(TechnologyStage technologyStage);
        /// <summary>
        /// Takes an array of visible work centre ids together with the stage equipment entity.
        /// </summary>
        TechnologyStageEquipmentBaseItem GetStageEquipmentItem(TechnologyStageEquipment technologyStageEquipment, long[] visibleWorkCenters);
        TechnologyOperationInputField GetTechnologyOperationInputField(DataInputTechnologyOperationInputField field, DataInputTechnologyOperation dataInputTechnologyOperation);
        TechnologyEditorTree GetEditorTree(long technologyId);
    }
}
