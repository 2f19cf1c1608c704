/*
 * Turns defect list XML tasks into calls on the defect list and defect services. Creating a list
 * first stores the list itself, then stores each of its defects with the new list as owner, and
 * returns the list with the stored defects attached. Removing a list finds it by external
 * identifier. Both paths compare identifiers with exact string equality against every list
 * returned by the list service's Get.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using DORSANEX.Core.Contracts;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DefectTasksHandler : XmlTaskHandlerBase
    {
        private readonly IDefectsListService defectsListService;
        private readonly IDefectsService defectsService;

        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            switch(task)
            {
                case CreateDefectListTaskXml e:
                {
                    // Uniqueness is checked only when an external identifier is given. A null,
                    // empty or whitespace identifier skips the check, so several lists may share
                    // such a value.
                    if (!string.IsNullOrWhiteSpace(e.DefectList.ExternalIdentifier) && defectsListService.Get().Where(x => x.ExternalIdentifier == e.DefectList.ExternalIdentifier).Any())
                        throw new System.InvalidOperationException($"Defect list with '{e.DefectList.ExternalIdentifier}' identifier is already exists");

                    var defectListXml = e.DefectList;
                    var defectListDto = new DefectListDto
                    {
                        ExternalIdentifier = defectListXml.ExternalIdentifier,
                        Name = defectListXml.Name,
                        StartDate = defectListXml.StartDate,
                        EndDate = defectListXml.EndDate,
                        Comment = defectListXml.Comment
                    };

                    // The DTO returned by Add replaces the local one because its Id becomes the
                    // Owner reference of every defect below.
                    defectListDto = defectsListService.Add(defectListDto);

                    var defectsList = new List<DefectDto>();
                    // A list with no defect elements is stored with an empty Defects array rather
                    // than null.
                    if (defectListXml.DefectList != null)
                    foreach(var defevtXml in defectListXml.DefectList)
                    {
                        var defectDto = new DefectDto
                        {
                            Owner = new EntityReference(defectListDto.Id),
                            ExternalIdentifier = defevtXml.ExternalIdentifier,
                            ProductCode = defevtXml.ProductVersion.ProductCode,
                            ProductVersionNumber = defevtXml.ProductVersion.VersionNumber,
                            Quantity = defevtXml.Quantity,
                            TimeStamp = defevtXml.TimeStamp,
                            Comment = defevtXml.Comment
                        };
                        defectsList.Add(defectsService.Add(defectDto));
                    }
                    // Defects holds the DTOs returned by the defect service, in the same order as
                    // the XML elements.
                    defectListDto.Defects = defectsList.ToArray();

                    return Map<XmlTaskResultDefectList>(defectListDto);
                }

                case RemoveDefectListTaskXml e:
                    {
                        if (string.IsNullOrWhiteSpace(e.ExternalIdentifier))
                            throw new System.InvalidOperationException("The property 'identifier' can not be empty");
                        // Only the first list with a matching identifier is deleted, and an
                        // identifier with no match is ignored without error.
                        var defectListDto = defectsListService.Get().Where(x => x.ExternalIdentifier == e.ExternalIdentifier).FirstOrDefault();
                        if (defectListDto != null)
                            defectsListService.Delete(defectListDto.Id);
                        break;
                    }
                default:
                    throw new NotSupportedException($"Task type '{ task.GetType().Name }' is not supported");
            }
            // Removal falls through to here, so it yields a null result.
            return null;
        }

        public DefectTasksHandler(IDefectsListService defectsListService, IDefectsService defectsService, XmlTaskResultSerializer resultSerializer) : base(resultSerializer)
        {
            this.defectsListService = defectsListService;
            this.defectsService = defectsService;
        }
    }
}
