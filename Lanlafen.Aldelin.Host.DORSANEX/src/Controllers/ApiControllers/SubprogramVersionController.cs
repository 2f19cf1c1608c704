/*
 * Serves individual subprogram versions over HTTP. It clones, activates, deactivates, updates,
 * gets and deletes the version record, reports its use cases and extra-field schema, and uploads,
 * downloads, views or removes its program file or text. Get, update and delete use the grid DTO
 * repository, and everything else goes through subprogramVersionService. [Authorize] requires an
 * authenticated user. Each action also names ManageControlPrograms in Demand, and reading the
 * program additionally names ReadProgramText. Upload and download take the same steps as the
 * control program version endpoints.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Controllers.ApiControllers;

[Authorize]
[Route("api/[controller]")]
public class SubprogramVersionController : Controller
{
    private readonly ISubprogramVersionService subprogramVersionService;
    private readonly IGridDtoRepository<SubprogramVersionViewModel, SubprogramVersionInputModel> repository;
    private readonly IExtraFieldsService extraFieldsService;

    public SubprogramVersionController(ISubprogramVersionService subprogramVersionService,
        IGridDtoRepository<SubprogramVersionViewModel, SubprogramVersionInputModel> repository,
        IExtraFieldsService extraFieldsService)
    {
        this.subprogramVersionService = subprogramVersionService;
        this.repository = repository;
        this.extraFieldsService = extraFieldsService;
    }

    [HttpPost("{id}/clone")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public SubprogramVersionViewModel Clone(long id)
    {
        return subprogramVersionService.Clone(id);
    }

    [HttpPost("{id}/activate")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public SubprogramVersionViewModel Activate(long id)
    {
        return subprogramVersionService.Activate(id);
    }

    [HttpPost("{id}/deactivate")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public SubprogramVersionViewModel Deactivate(long id)
    {
        return subprogramVersionService.Deactivate(id);
    }

    /// <summary>
    /// Deletion goes straight to the repository, with no association lookup in this controller. It
    /// uses HTTP DELETE, whereas SubprogramController deletes with POST.
    /// </summary>
    [HttpDelete("{id}/delete")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public void Delete(long id)
    {
        repository.Delete(id);
    }

    [HttpPost("update")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public SubprogramVersionViewModel Update([FromBody] SubprogramVersionInputModel dto)
    {
        return repository.Update(dto);
    }

    [HttpGet("{id}/get")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public SubprogramVersionViewModel Get(long id)
    {
        return repository.Get(id);
    }

    /// <summary>
    /// Use cases are looked up for this single version through the version service, separately from
    /// the subprogram-level use cases.
    /// </summary>
    [HttpGet("{id}/useCases")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public SubprogramVersionUseCase[] GetUseCases(long id)
    {
        var result = subprogramVersionService.GetUseCases(id);
        return result;
    }

    [HttpGet("extraFieldSchema")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
    {
        return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService,
            ExtraFieldOwnerType.SubprogramVersion);
    }

    [HttpGet("{id}/view")]
    [Demand(DORSANEXPermission.ManageControlPrograms, DORSANEXPermission.ReadProgramText)]
    public string View(long id)
    {
        return subprogramVersionService.GetProgramText(id);
    }

    /// <summary>
    /// Returns 404 when TryGetProgram reports no program. Otherwise the bytes are sent with a MIME
    /// type chosen by extension and a download name without directories, so "sub/P7.spf" downloads
    /// as "P7.spf". ProgramData! relies on TryGetProgram supplying data whenever it returns true.
    /// </summary>
    [ProducesResponseType(typeof(FileContentResult), StatusCodes.Status200OK)]
    [HttpGet("{id}/download")]
    [Demand(DORSANEXPermission.ManageControlPrograms, DORSANEXPermission.ReadProgramText)]
    public ActionResult Download(long id)
    {
        if (!subprogramVersionService.TryGetProgram(id, out var fileModel))
        {
            return NotFound();
        }

        return new FileContentResult(fileModel.ProgramData!, MimeTypeHelper.Get(Path.GetExtension(fileModel.FileName)))
        {
            FileDownloadName = Path.GetFileName(fileModel.FileName)
        };
    }

    [HttpPost("{id}/upload")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public async Task Upload(long id, [FromForm] FileUploadRequest fileUploadRequest)
    {
        // A form without a file part throws ArgumentNullException here. Otherwise the file is
        // buffered fully into memory and passed on with its name and the form's LastModified
        // value.
        ArgumentNullException.ThrowIfNull(fileUploadRequest.File);
        var file = fileUploadRequest.File;
        byte[] content;
        await using (var stream = new MemoryStream())
        {
            await file.CopyToAsync(stream);
            stream.Seek(0, SeekOrigin.Begin);
            content = stream.ToArray();
        }
        var fileModel = new FileModel(file.FileName, content)
        {
            LastModified = fileUploadRequest.LastModified
        };
        subprogramVersionService.UploadProgram(id, fileModel);
    }

    [HttpDelete("{id}/removeFile")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public void RemoveFile(long id)
    {
        subprogramVersionService.RemoveProgram(id);
    }

    /// <summary>
    /// The program text from the JSON body uses the string overload of UploadProgram rather than
    /// the file path above.
    /// </summary>
    [HttpPost("{id}/updateProgramText")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public void UpdateProgramText(long id, [FromBody] string programText)
    {
        subprogramVersionService.UploadProgram(id, programText);
    }
}
