/*
 * Loads, saves, imports and deletes full tool type models. Get and Save pass the request locale to
 * ToolTypeFullService. Save takes a multipart form: its "model" field holds the tool type as JSON,
 * and its uploaded files are stored first, then handed to the service with the model. Import
 * passes the stream and file name of the first uploaded file to GtcPackageImporter.
 */
using DORSANEX.ToolManagement.Core.Models;
using DORSANEX.ToolManagement.Core.Services;
using DORSANEX.ToolManagement.Dto;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace DORSANEX.ToolManagement.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class ToolTypeFullController : ControllerBase
{
    [HttpGet("{toolTypeId}")]
    public ToolTypeFull Get(long toolTypeId, [FromServices] LocaleProvider localeProvider, [FromServices] ToolTypeFullService toolTypeFullService)
    {
        var locale = localeProvider.GetLocale(HttpContext);
        var result = toolTypeFullService.Get(toolTypeId, locale);
        return result;
    }

    [HttpPost("Save")]
    public async Task<ToolTypeFull> Save([FromServices] LocaleProvider localeProvider, [FromServices] FileService fileService, [FromServices] ToolTypeFullService toolTypeFullService, CancellationToken cancellationToken)
    {
        var toolTypeDtoFromRequest = JsonConvert.DeserializeObject<ToolTypeFull>(Request.Form["model"]);
        if (string.IsNullOrWhiteSpace(toolTypeDtoFromRequest.Name))
        {
            throw new ArgumentException("Tool type name can't be null");
        }
        var locale = localeProvider.GetLocale(HttpContext);
        // All uploaded files are read concurrently. Each file is read fully into a buffer of its
        // declared length and stored. Its form field name, not its file name, is then paired with
        // the stored file's id, hash, name and media type, without the bytes.
        var files = await Task.WhenAll(Request.Form.Files.Select(async file =>
        {
            using (var stream = file.OpenReadStream())
            {
                var data = new byte[file.Length];
                await stream.ReadExactlyAsync(data, cancellationToken);
                var fileStorageData = fileService.GetOrCreate(data, file.Name, file.ContentType);
                return (file.Name, new FileStorageWithoutData
                {
                    Id = fileStorageData.Id,
                    Hash = fileStorageData.Hash,
                    Name = fileStorageData.Name,
                    MediaType = fileStorageData.MediaType
                });
            }
        }).ToArray());
        return toolTypeFullService.Save(toolTypeDtoFromRequest, files, locale);
    }
    [HttpPost("Import")]
    public ToolType Import([FromServices] GtcPackageImporter gtcPackageImporter, CancellationToken cancellationToken)
    {
        // When no file is uploaded, nothing is imported and the response body is null.
        var formFile = Request.Form.Files.FirstOrDefault();
        if (formFile == null)
        {
            return null;
        }
        var result = gtcPackageImporter.Import(formFile.OpenReadStream(), formFile.FileName);
        return result;
    }

    [HttpDelete("{toolTypeId}")]
    public void Delete(long toolTypeId, [FromServices] ToolTypeFullService toolTypeFullService)
    {
        toolTypeFullService.Delete(toolTypeId);
    }
}
