/*
 * Manages the links of a parameter set to work centers, work center groups and linkable program
 * items. It copies indicator configuration and parameter values. It also exposes queryable views
 * of the set's indicators, control programs, linkable items and parameter redefinitions.
 */
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IControlProgramParametersSetService
    {
        WorkCenterGroupItemModel[] GetLinkedStructures(long parameterSetId);

        EquipmentShortModel[] GetAvailableWorkCenters(long parameterSetId);

        void LinkToWorkCenters(long parameterSetId, long[] workCenterIds);

        void LinkToWorkCenterGroups(long parameterSetId, long[] groupIds);

        /// <summary>
        /// Removal takes a single array of structure ids rather than separate lists for work
        /// centers and groups.
        /// </summary>
        void RemoveLinksToStructures(long parameterSetId, long[] structureIds);

        /// <summary>
        /// These methods return IQueryable, so any filtering the caller adds is composed first and
        /// runs only when the query is enumerated.
        /// </summary>
        IQueryable<ParameterSetIndicatorModel> GetIndicatorQuery(long parameterSetId);

        IQueryable<ParameterSetControlProgramModel> GetControlProgramQuery(long parameterSetId);

        /// <summary>
        /// selectorType names which kind of item is offered: control programs, subprograms or their
        /// versions.
        /// </summary>
        IQueryable<ParameterSetLinkableItemModel> GetLinkableItemQuery(long parameterSetId, ControlProgramSelectorType selectorType);

        IQueryable<ParameterRedefinitionModel> GetParameterRedefinitionQuery(long parameterSetId, ParameterRedefinitionFilterOptions filterOptions);

        ParameterRedefinitionColumnMetadata[] GetRedefinitionColumnsMetadata(long parameterSetId);

        void LinkToLinkableItems(long parameterSetId, ParameterSetLinkableItemModel[] linkableItems);

        void RemoveLinkToParameterSet(long parameterSetId, long[] entityIds);

        void CopyIndicatorConfiguration(long parameterSetId, ParameterSetIndicatorCopyingModel indicatorCopyingModel);

        /// <summary>
        /// dryRun is false when omitted. The result is one array of CopyParameterValueResult.
        /// </summary>
        CopyParameterValueResult[] CopyParameterValues(long sourceParameterSetId, long targetParameterSetId, bool dryRun = false);
    }
}
