/*
 * Attaches a stored file to a tool type component, placing it after the component's existing files
 * in display order.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System.Linq;

namespace DORSANEX.ToolManagement.Core.Services
{
    public class ToolTypeComponentService
    {
        public ToolTypeComponentService(
            IRepositoryBase<ToolTypeComponent, ToolTypeComponent> repository,
            IRepositoryBase<ToolTypeComponentFile, ToolTypeComponentFile> toolTypeComponentFileRepository)
        {
            this.toolTypeComponentFileRepository = toolTypeComponentFileRepository;
        }

        private readonly IRepositoryBase<ToolTypeComponentFile, ToolTypeComponentFile> toolTypeComponentFileRepository;

        public void AddFileToComponent(ToolTypeComponent toolTypeComponent, FileStorageWithoutData fileStorage)
        {
            // Finds the component's file with the highest Order by sorting descending and taking
            // the first; the result is null when the component has no files yet.
            var maxOrderInfos = toolTypeComponentFileRepository
               .Get()
               .Where(x => x.ToolTypeComponentId == toolTypeComponent.Id)
               .OrderByDescending(x => x.Order)
               .FirstOrDefault();

            // Order continues from the maximum rather than from the count, so gaps left by deleted
            // files are not refilled: files at 1 and 4 make the next one 5, and no files gives 1.
            var order = maxOrderInfos == null ? 1 : maxOrderInfos.Order + 1;

            toolTypeComponentFileRepository.Add(new ToolTypeComponentFile
            {
                Id = 0,
                Order = order,
                FileStorageId = fileStorage.Id,
                ToolTypeComponentId = toolTypeComponent.Id
            });
        }
    }
}
