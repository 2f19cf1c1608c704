/*
 * Saves a tool type together with its components, their image files and their properties as one
 * unit, and deletes a tool type only when no tool refers to it. Save writes the tool type first
 * because components take its id. It then reads the stored components, images and properties,
 * deletes what the incoming DTO no longer lists, and adds or updates the rest, where an Id of 0
 * means a new record. Uploaded files are matched to components by name and appended through
 * ToolTypeComponentService, which numbers their order. The result comes back through Get with the
 * requested locale.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Services;
using DORSANEX.ToolManagement.Core.Exceptions;
using DORSANEX.ToolManagement.Core.Interfaces;
using DORSANEX.ToolManagement.Core.Models;
using DORSANEX.ToolManagement.Dto;
using System.Linq;

namespace DORSANEX.ToolManagement.Core.Services
{
    public partial class ToolTypeFullService
    {
        private readonly IRepositoryBase<ToolType, ToolType> toolTypeRepository;
        private readonly IRepositoryBase<ToolTypeComponent, ToolTypeComponent> toolTypeComponentRepository;
        private readonly IRepositoryBase<ToolTypeComponentProperty, ToolTypeComponentProperty> toolTypeComponentPropertyRepository;
        private readonly IRepositoryBase<ToolTypeComponentFile, ToolTypeComponentFile> toolTypeComponentFileRepository;
        private readonly IRepositoryBase<Tool, Tool> toolRepository;
        private readonly EditablePropertyService editablePropertyService;
        private readonly IDateTimeOffsetProvider dateTimeProvider;
        private readonly ToolTypeComponentService toolTypeComponentService;
        private readonly IContentUrlResolver entityUrlResolver;

        public ToolTypeFullService(IRepositoryBase<ToolType, ToolType> toolTypeRepository,
         IRepositoryBase<ToolTypeComponent, ToolTypeComponent> toolTypeComponentRepository,
         IRepositoryBase<ToolTypeComponentProperty, ToolTypeComponentProperty> toolTypeComponentPropertyRepository,
         IRepositoryBase<ToolTypeComponentFile, ToolTypeComponentFile> toolTypeComponentFileRepository,
         IRepositoryBase<Tool, Tool> toolRepository,
         EditablePropertyService editablePropertyService,
         IDateTimeOffsetProvider dateTimeProvider,
         ToolTypeComponentService toolTypeComponentService,
         IContentUrlResolver entityUrlResolver)
        {
            this.toolTypeRepository = toolTypeRepository;
            this.toolTypeComponentRepository = toolTypeComponentRepository;
            this.toolTypeComponentPropertyRepository = toolTypeComponentPropertyRepository;
            this.toolTypeComponentFileRepository = toolTypeComponentFileRepository;
            this.toolRepository = toolRepository;
            this.editablePropertyService = editablePropertyService;
            this.dateTimeProvider = dateTimeProvider;
            this.toolTypeComponentService = toolTypeComponentService;
            this.entityUrlResolver = entityUrlResolver;
        }

        public ToolTypeFull Save(ToolTypeFull saveDto, (string UploadedImageName, FileStorageWithoutData File)[] files, string locale)
        {
            // Only inserts are stamped, and the time comes from the injected provider rather than
            // from the system clock.
            if (saveDto.Id == 0)
                saveDto.CreationDate = dateTimeProvider.Now;

            // The returned entity supplies the id used below, which for an insert is the newly
            // assigned one.
            var toolType = saveDto.Id == 0 ? toolTypeRepository.Add(saveDto) : toolTypeRepository.Update(saveDto);

            // This query is deferred and runs three times below, all before any delete, so the
            // three arrays hold the stored state from before this save.
            var components = toolTypeComponentRepository
                .Get()
                .Where(x => x.ToolTypeId == toolType.Id);

            var componentsToArray = components.ToArray();
            var imagesToArray = components
                .Join(toolTypeComponentFileRepository.Get(), x => x.Id, x => x.ToolTypeComponentId, (l, r) => r)
                .ToArray();
            var propertiesToArray = components
                .Join(toolTypeComponentPropertyRepository.Get(), x => x.Id, x => x.ToolTypeComponentId, (l, r) => r)
                .ToArray();

            // Stored components that the DTO no longer lists are deleted by id.
            foreach (var oldComponent in componentsToArray)
            {
                var isExists = saveDto.Components.Any(x => x.Id == oldComponent.Id);
                if (!isExists)
                    toolTypeComponentRepository.Delete(oldComponent.Id);
            }

            foreach (var component in saveDto.Components)
            {
                // Ties every component to the saved tool type, which a new tool type needs because
                // its id did not exist before the insert.
                component.ToolTypeId = toolType.Id;
                var savedComponent = component.Id == 0
                    ? toolTypeComponentRepository.Add(component)
                    : toolTypeComponentRepository.Update(component);

                // A new component has Id 0 and so matches no stored images; the comparison uses
                // the DTO id, not the id of savedComponent.
                foreach (var oldImage in imagesToArray.Where(x => x.ToolTypeComponentId == component.Id))
                {
                    var isExists = component.Images.Any(x => x.Id == oldImage.Id);
                    if (!isExists)
                        toolTypeComponentFileRepository.Delete(oldImage.Id);
                }

                foreach (var image in component.Images)
                {
                    // New images are bound to the saved component, while existing ones are
                    // rewritten with the component id the DTO already carries.
                    if (image.Id == 0)
                    {
                        image.ToolTypeComponentId = savedComponent.Id;
                        toolTypeComponentFileRepository.Add(new ToolTypeComponentFile
                        {
                            Id = image.Id,
                            FileStorageId = image.FileStorageId,
                            Order = image.Order,
                            ToolTypeComponentId = image.ToolTypeComponentId
                        });
                    }
                    else
                        toolTypeComponentFileRepository.Update(new ToolTypeComponentFile
                        {
                            Id = image.Id,
                            FileStorageId = image.FileStorageId,
                            Order = image.Order,
                            ToolTypeComponentId = image.ToolTypeComponentId
                        });
                }

                // Each uploaded name is looked up in files and the first entry with that name
                // wins; a name with no match yields the default tuple, whose File is null, so it
                // is skipped.
                foreach (var uploadedImageName in component.UploadedImages)
                {
                    var findedFile = files.FirstOrDefault(x => x.UploadedImageName == uploadedImageName);
                    if (findedFile.File != null)
                        toolTypeComponentService.AddFileToComponent(savedComponent, findedFile.File);
                }

                // Stored properties are matched to the DTO by Property.Id, and those that are
                // absent are deleted.
                foreach (var oldProperty in propertiesToArray.Where(x => x.ToolTypeComponentId == component.Id))
                {
                    var isExists = component.Properties.Any(x => x.Property.Id == oldProperty.Id);
                    if (!isExists)
                        toolTypeComponentPropertyRepository.Delete(oldProperty.Id);
                }

                // Only properties with a non-empty Value are written; each is tied to the saved
                // component and is added or updated according to its Id.
                foreach (var property in component.Properties.Where(x => !string.IsNullOrEmpty(x.Property.Value)))
                {
                    var propertyDto = property.Property;
                    propertyDto.ToolTypeComponentId = savedComponent.Id;
                    if (property.Property.Id != 0)
                        toolTypeComponentPropertyRepository.Update(propertyDto);
                    else
                        toolTypeComponentPropertyRepository.Add(propertyDto);
                }
            }

            // Returns the saved tool type as read back by Get for the requested locale.
            return Get(toolType.Id, locale);
        }

        public void Delete(long toolTypeId)
        {
            // Any tool with this ToolTypeId blocks the delete with
            // ToolTypeIsReferencedByToolException, and in that case nothing is removed.
            if (toolRepository.Get().Where(x => x.ToolTypeId == toolTypeId).Any())
                throw new ToolTypeIsReferencedByToolException();
            toolTypeRepository.Delete(toolTypeId);
        }
    }
}
