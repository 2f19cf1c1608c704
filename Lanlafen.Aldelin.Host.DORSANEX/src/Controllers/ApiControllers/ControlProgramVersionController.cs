/*
 * Serves control program versions over HTTP. It covers reading, updating, cloning, activating,
 * deactivating and deleting version records, and storing, reading and removing the program
 * attached to a version. Record get, update and delete go through the grid DTO repository. Clone
 * and activation go through controlProgramVersionService. Program text, files, deployment marks
 * and metatags go through controlProgramService. Delete is the only action that queries the
 * database session directly: it refuses to remove a version while a technology operation still
 * references it.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX.Controllers.ApiControllers;

/// <summary>
/// [Authorize] requires an authenticated user for every action. The permissions each action names
/// through Demand come on top of that.
/// </summary>
[Authorize]
[Route("api/[controller]")]
public class ControlProgramVersionController : Controller
{
    private readonly IDatabaseContext dbContext;
    private readonly IControlProgramService controlProgramService;
    private readonly IControlProgramVersionService controlProgramVersionService;
    private readonly IGridDtoRepository<ControlProgramVersionViewModel, ControlProgramVersionInputModel> repository;
    private readonly IExtraFieldsService extraFieldsService;
    private readonly ILocalizationService<LocalizationResources> localizer;

    public ControlProgramVersionController(IDatabaseContext dbContext,
        IGridDtoRepository<ControlProgramVersionViewModel, ControlProgramVersionInputModel> repository,
        IExtraFieldsService extraFieldsService,
        ILocalizationService<LocalizationResources> localizer,
        IControlProgramService controlProgramService,
        IControlProgramVersionService controlProgramVersionService)
    {
        this.dbContext = dbContext;
        this.repository = repository;
        this.extraFieldsService = extraFieldsService;
        this.localizer = localizer;
        this.controlProgramService = controlProgramService;
        this.controlProgramVersionService = controlProgramVersionService;
    }

    [HttpGet("{id}/get")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public ControlProgramVersionViewModel Get(long id)
    {
        return repository.Get(id);
    }

    [HttpPost("update")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public ControlProgramVersionViewModel Update([FromBody] ControlProgramVersionInputModel dto)
    {
        return repository.Update(dto);
    }

    [HttpPost("{id}/clone")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public ControlProgramVersionViewModel Clone(long id)
    {
        return controlProgramVersionService.CloneVersion(id);
    }

    [HttpPost("{id}/activate")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public ControlProgramVersionViewModel Activate(long id)
    {
        return controlProgramVersionService.ActivateVersion(id);
    }

    [HttpPost("{id}/deactivate")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public ControlProgramVersionViewModel Deactivate(long id)
    {
        return controlProgramVersionService.DeactivateVersion(id);
    }

    /// <summary>
    /// Both values come from route segments, so a call to .../5/deploy/true passes id 5 and mark
    /// true to SetDeploymentMark on controlProgramService.
    /// </summary>
    [HttpPost("{id}/deploy/{mark}")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public void Deploy([FromRoute] long id, [FromRoute] bool mark)
    {
        controlProgramService.SetDeploymentMark(id, mark);
    }

    /// <summary>
    /// The version is loaded first so its Id and Name are available for the check and the error
    /// message. If any NCProgramTechnologyOperationProgramVersionAssociation points at this
    /// version, an InvalidOperationException is thrown with a localized message naming the version
    /// and the technology version of the first match's operation stage. The check must run before
    /// repository.Delete, otherwise a version still linked to an operation would be deleted.
    /// </summary>
    [HttpDelete("{id}/delete")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public void Delete(long id)
    {
        var version = repository.Get(id);

        var linkWithJobTechnologyRun = dbContext.Session.Query.All<NCProgramTechnologyOperationProgramVersionAssociation>()
            .FirstOrDefault(pr => version.Id == pr.ProgramVersion.Id);

        if (linkWithJobTechnologyRun != null)
        {
            throw new InvalidOperationException(localizer.Translate("cantRemoveProgramWithJobTechnologyOperationRunLink",
                version.Name, linkWithJobTechnologyRun.Operation.Stage.TechnologyVersion.Name));
        }

        repository.Delete(id);
    }

    [HttpGet("extraFieldSchema")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
    {
        return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService,
            ExtraFieldOwnerType.ControlProgramVersion);
    }

    /// <summary>
    /// This endpoint, download and metatags each name both ManageControlPrograms and
    /// ReadProgramText in Demand. Editing endpoints name only ManageControlPrograms.
    /// </summary>
    [HttpGet("{id}/view")]
    [Demand(DORSANEXPermission.ManageControlPrograms, DORSANEXPermission.ReadProgramText)]
    public string View(long id)
    {
        return controlProgramService.GetProgramText(id);
    }

    /// <summary>
    /// Returns 404 when TryGetProgram finds no program for the version. Otherwise the stored bytes
    /// are sent with a content type picked by file extension and a download name with any directory
    /// part removed. For example, a stored "programs/A100.nc" gives extension ".nc" and download
    /// name "A100.nc". ProgramData! relies on TryGetProgram supplying data whenever it returns
    /// true.
    /// </summary>
    [HttpGet("{id}/download")]
    [Demand(DORSANEXPermission.ManageControlPrograms, DORSANEXPermission.ReadProgramText)]
    [ProducesResponseType(typeof(FileContentResult), StatusCodes.Status200OK)]
    public ActionResult Download(long id)
    {
        if (!controlProgramService.TryGetProgram(id, out var fileModel))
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
        // A form without a file part fails here with ArgumentNullException, before anything is
        // read.
        ArgumentNullException.ThrowIfNull(fileUploadRequest.File);
        var file = fileUploadRequest.File;
        byte[] content;
        // The whole upload is buffered into memory as one byte array. It is then paired with the
        // client's file name and LastModified value and handed to UploadProgram.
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
        controlProgramService.UploadProgram(id, fileModel);
    }

    [HttpDelete("{id}/removeFile")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public void RemoveFile(long id)
    {
        controlProgramService.RemoveProgram(id);
    }

    /// <summary>
    /// Text from the JSON body goes to the string overload of UploadProgram, the same method name
    /// the file upload uses.
    /// </summary>
    [HttpPost("{id}/updateProgramText")]
    [Demand(DORSANEXPermission.ManageControlPrograms)]
    public void UpdateProgramText(long id, [FromBody] string programText)
    {
        controlProgramService.UploadProgram(id, programText);
    }

    [HttpGet("{id}/metatags")]
    [Demand(DORSANEXPermission.ManageControlPrograms, DORSANEXPermission.ReadProgramText)]
    public IEnumerable<MetatagModel> GetMetatags(long id)
    {
        return controlProgramService.GetMetatags(id, true);
    }
}
