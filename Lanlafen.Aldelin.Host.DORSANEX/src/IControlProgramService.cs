/*
 * Operations on control programs and their versions. They cover bulk delete, activation and
 * deactivation, deployment marks, links to work centers and groups, cloning, grid queries,
 * metatags, and reading, uploading or removing program content by version id.
 */
using System.Linq;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IControlProgramService
    {
        void SetDeploymentMark(long versionId, bool mark);

        void BulkDelete(long[] controlProgramIds);

        /// <summary>
        /// Bulk activation and deactivation return a VersionStatusChangeResult, while bulk delete
        /// returns nothing.
        /// </summary>
        VersionStatusChangeResult BulkActivate(long[] controlProgramIds);

        VersionStatusChangeResult BulkDeactivate(long[] controlProgramIds);

        void SetDeploymentMarkBulk(long[] controlProgramIds, bool mark);

        WorkCenterGroupItemModel[] GetLinkedWorkCenters(long controlProgramId);

        ControlProgramWorkcenterDto MapWorkCenterLinkToWorkCenterDto(ControlProgramToWorkcenterLink link);

        void LinkToWorkCenters(long controlProgramId, long[] equipmentIdList);

        void LinkToWorkCenterGroups(long controlProgramId, long[] equipmentGroupIdList);

        void RemoveLinksToWorkCenters(long controlProgramId, long[] structureIds);

        ControlProgramViewModel CloneControlProgram(long existingProgramId);

        /// <summary>
        /// Here the equipment ids are nullable longs. In GetActiveControlProgramGridQuery they are
        /// plain longs, and the whole list defaults to null.
        /// </summary>
        IQueryable<ReferenceBookOfControlPrograms> GetControlProgramsByEquipmentsGridQuery(long?[] equipmentIds);

        IQueryable<ControlProgramGridRootEntity> GetActiveControlProgramGridQuery(long[] equipmentIdList = null);

        System.Collections.Generic.IEnumerable<MetatagModel> GetMetatags(long versionId, bool skipValidation);
        
        /// <summary>
        /// Try pattern: the bool result tells whether a file was produced for the version.
        /// </summary>
        bool TryGetProgram(long versionId, out FileModel file);
        
        string GetProgramText(long versionId);

        /// <summary>
        /// Two overloads upload content for the same version id, either as raw text or as a
        /// FileModel.
        /// </summary>
        void UploadProgram(long versionId, string programText);

        void UploadProgram(long versionId, FileModel file);

        void RemoveProgram(long versionId);
    }
}
