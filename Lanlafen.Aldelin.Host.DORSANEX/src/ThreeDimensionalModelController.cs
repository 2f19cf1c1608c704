/*
 * Serves authenticated HTTP endpoints for 3D model reference records. Reads go through
 * readRepository, which returns the full view model. Writes and grid paging go through repository,
 * which works with the base view model. Create is the one action that takes a multipart form: a
 * JSON part plus an uploaded file whose bytes are stored with the record. Download returns those
 * stored bytes as a file. Actions that change data also require the ManageReferenceBooks
 * permission.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class ThreeDimensionalModelController : Controller
    {
        /// <summary>
        /// Used for Add, Update, Delete and GetGrid; its results are the base view model, not the
        /// one that carries OriginalModelFile.
        /// </summary>
        private readonly IGridDtoRepository<ThreeDimensionalModelBaseViewModel, ThreeDimensionalModelInputModel> repository;
        private readonly IReadRepository<ThreeDimensionalModelViewModel> readRepository;
        private readonly IExtraFieldsService extraFieldsService;

        public ThreeDimensionalModelController(
            IGridDtoRepository<ThreeDimensionalModelBaseViewModel, ThreeDimensionalModelInputModel> repository,
            IReadRepository<ThreeDimensionalModelViewModel> readRepository,
            IExtraFieldsService extraFieldsService)
        {
            this.repository = repository;
            this.readRepository = readRepository;
            this.extraFieldsService = extraFieldsService;
        }

        [HttpGet]
        [Route("{id}/get")]
        public ThreeDimensionalModelViewModel Get(long id) => readRepository.Get(id);
        [HttpGet]
        [Route("list")]
        public IEnumerable<ThreeDimensionalModelViewModel> GetList() => readRepository.Get().ToArray();
        [HttpPost]
        [Route("create")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public async Task<ThreeDimensionalModelBaseViewModel> Create()
        {
            // The model comes from the form field "ThreeDimensionalModel" as a JSON string rather
            // than from the body, because the request is multipart and also carries the file.
            var model = JsonConvert.DeserializeObject<ThreeDimensionalModelInputModel>(Request.Form["ThreeDimensionalModel"]);
            // Only the first uploaded file is used, and the request must contain at least one
            // file.
            var file = Request.Form.Files[0];
            // The whole file is buffered in memory, sized to the length the upload reports.
            var data = new byte[file.Length];
            using (var stream = file.OpenReadStream())
            {
                // Reads until the buffer is full or the stream ends.
                await stream.ReadAtLeastAsync(data, data.Length, false);
            }
            // The bytes are attached only after the read completes, so repository.Add receives the
            // model and its file contents together.
            model.FileData = data;
            return repository.Add(model);
        }
        [HttpPost]
        [Route("update")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public ThreeDimensionalModelBaseViewModel Update([FromBody] ThreeDimensionalModelInputModel model)
            => repository.Update(model);
        [HttpPost]
        [Route("{id}/delete")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public void Delete(long id) => repository.Delete(id);
        [HttpGet]
        [Route("extraFieldSchema")]
        public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
            => extraFieldsService.GetExtraFieldSchema(ExtraFieldOwnerType.ThreeDimensionalModel);
        [HttpPost]
        [Route("grid")]
        public GridRequestResult<ThreeDimensionalModelBaseViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
            => repository.GetGrid(gridRequestOptions);
        [ProducesResponseType(typeof(FileContentResult), 200)]
        [HttpGet]
        [Route("{id}/download")]
        public FileContentResult Download(long id)
        {
            // The stored file name drives both headers: for a name like "models/part.stl", the
            // MIME type is looked up from ".stl" and the download name becomes "part.stl", with
            // the directory part dropped.
            var threeDimensionalModelFile = readRepository.Get(id).OriginalModelFile;
            var fileType = MimeTypeHelper.Get(Path.GetExtension(threeDimensionalModelFile.FileName));
            return new FileContentResult(threeDimensionalModelFile.FileData, fileType)
            {
                FileDownloadName = Path.GetFileName(threeDimensionalModelFile.FileName)
            };
        }
    }
}
