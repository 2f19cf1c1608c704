using DORSANEX.ToolManagement.Core.Models;
using DORSANEX.ToolManagement.Dto;
using System.Linq;

namespace DORSANEX.ToolManagement.Core.Services
{
    public partial class ToolTypeFullService
    {
        /// <summary>
        /// Reads the tool type with its components in their order. Each component carries its
        /// editable properties for the tool type's kind and its images in their order, each with
        /// the URL of its content.
        /// </summary>
        public ToolTypeFull Get(long toolTypeId, string locale)
        {
            var toolType = toolTypeRepository.Get(toolTypeId);

            var components = toolTypeComponentRepository
                .Get()
                .Where(x => x.ToolTypeId == toolType.Id)
                .OrderBy(x => x.Order)
                .ToArray();

            return new ToolTypeFull
            {
                Id = toolType.Id,
                Name = toolType.Name,
                CreationDate = toolType.CreationDate,
                Description = toolType.Description,
                Kind = toolType.Kind,
                GtcPackageId = toolType.GtcPackageId,
                MeasuringPresetId = toolType.MeasuringPresetId,
                Components = components.Select(component => new ToolTypeComponentFull
                {
                    Id = component.Id,
                    Order = component.Order,
                    Code = component.Code,
                    ToolTypeId = component.ToolTypeId,
                    DisplayName = component.DisplayName,
                    Description = component.Description,
                    Properties = editablePropertyService.GetForProperties(
                        toolTypeComponentPropertyRepository.Get().Where(x => x.ToolTypeComponentId == component.Id).ToArray(),
                        component.Code,
                        toolType.Kind,
                        locale),
                    UploadedImages = [],
                    Images = toolTypeComponentFileRepository
                        .Get()
                        .Where(x => x.ToolTypeComponentId == component.Id)
                        .OrderBy(x => x.Order)
                        .ToArray()
                        .Select(x => new ToolTypeComponentImage
                        {
                            Id = x.Id,
                            ToolTypeComponentId = x.ToolTypeComponentId,
                            Order = x.Order,
                            FileStorageId = x.FileStorageId,
                            Url = entityUrlResolver.GetContentUrl<FileStorage>(x.FileStorageId)
                        })
                        .ToArray()
                }).ToArray()
            };
        }
    }
}
