/*
 * Returns a stored file's bytes for download, using its saved media type and name.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.ToolManagement.Api.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class FileStorageController(IRepositoryBase<FileStorage, FileStorage> repository)
        : ControllerBase
    {
        private readonly IRepositoryBase<FileStorage, FileStorage> repository = repository;

        [HttpGet("{key}/Content")]
        public FileContentResult Content(long key)
        {
            // The record is fetched by its long key. Its Name becomes the download file name.
            var file = repository.Get(key);
            return new FileContentResult(file.Data, file.MediaType) {FileDownloadName = file.Name};
        }
    }
}
