/*
 * Exposes report templates over HTTP. Uploads arrive as zip archives. Each archive is copied to a
 * staging file in the inbox folder, and its report.json entry is read into a PdfReportTemplate.
 * The file is then moved to ReportsFolder as {guid}.zip, and the template, pointing at that path,
 * is stored in the repository. Every change then calls NotifySnapshot on the reports client, and
 * downloads return the stored zip unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.FeatureManagement.Mvc;
using Newtonsoft.Json;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace DORSANEX.Kpi.Reports;

[Route("api/[controller]")]
public class ReportTemplatesController : ControllerBase
{
    private readonly IReportsRepository reportsRepository;
    private readonly DorsanexReportsClient dorsanexReportsClient;
    private readonly ApplicationFolders applicationFolders;

    public ReportTemplatesController(IReportsRepository reportsRepository,
        DorsanexReportsClient dorsanexReportsClient,
        ApplicationFolders applicationFolders)
    {
        this.reportsRepository = reportsRepository;
        this.dorsanexReportsClient = dorsanexReportsClient;
        this.applicationFolders = applicationFolders;
    }

    /// <summary>
    /// Returns the repository's Get(), which lists only templates whose Script is set; the DTO
    /// itself carries no Script.
    /// </summary>
    [HttpGet("getAll")]
    public IEnumerable<ReportTemplateDto> GetAll()
    {
        return reportsRepository.Get();
    }

    [HttpGet("get/{guid}")]
    public ReportTemplateDto Get(Guid guid)
    {
        return reportsRepository.Get(guid);
    }

    /// <summary>
    /// The Guid from the route replaces any Guid in report.json; the repository keeps the stored
    /// Created time and stamps Updated.
    /// </summary>
    [HttpPost("{guid}")]
    public async Task Update(IFormFile file, Guid guid)
    {
        var credentials = await GetPdfReportTemplate(file, guid);

        reportsRepository.Update(credentials);

        await dorsanexReportsClient.NotifySnapshot(CancellationToken.None);
    }
    
    /// <summary>
    /// The Guid is generated before the archive is read, so it names the stored zip and overrides
    /// any Guid in report.json; the repository throws if that id already exists.
    /// </summary>
    [HttpPut]
    public async Task<Guid> Add(IFormFile file)
    {
        var guid = Guid.NewGuid();
        var credentials = await GetPdfReportTemplate(file, guid);

        reportsRepository.Add(credentials);

        await dorsanexReportsClient.NotifySnapshot(CancellationToken.None);

        return guid;
    }
    
    [HttpDelete("{guid}")]
    public async Task Delete(Guid guid)
    {
        reportsRepository.Delete(guid);
        await dorsanexReportsClient.NotifySnapshot(CancellationToken.None);
    }

    [ProducesResponseType(200, Type = typeof(FileContentResult))]
    [HttpGet("{guid}")]
    public FileContentResult DownloadFile(Guid guid)
    {
        var reportTemplate = reportsRepository.GetPdf(guid);
         
        return new FileContentResult(System.IO.File.ReadAllBytes(reportTemplate.Path), "application/x-zip-compressed")
        {
            FileDownloadName = Path.GetFileName(reportTemplate.Path)
        };
    }

    /// <summary>
    /// Move overwrites an existing file of the same name, so an upload for a known Guid replaces
    /// its stored archive; the with-expression keeps every other field read from report.json.
    /// </summary>
    private async Task<PdfReportTemplate> GetPdfReportTemplate(IFormFile file, Guid guid)
    {
        var (stagingFile, report) = await CacheFileAndReadMeta(file);
        var outFile = Path.Join(applicationFolders.ReportsFolder, $"{guid}.zip");
        
        System.IO.File.Move(stagingFile, outFile, true);

        var result = report with { Guid = guid, Path = outFile};
        return result;
    }
    
    /// <summary>
    /// The staging name is a fresh Guid, so concurrent uploads do not share a file. Both the file
    /// stream and the archive are disposed when this method returns, before the caller moves the
    /// file.
    /// </summary>
    private async Task<(string StagingFile, PdfReportTemplate ReportTemplate)> CacheFileAndReadMeta(IFormFile file)
    {
        await using var inFile = file.OpenReadStream();
        
        var outFileName = Path.Join(applicationFolders.ReportsInboxFolder, Guid.NewGuid().ToString());

        await using var outFile = System.IO.File.Create(outFileName);
        await inFile.CopyToAsync(outFile);

        using var zipArchive = new ZipArchive(outFile);
        var report = DeserializeJsonFile<PdfReportTemplate>(zipArchive, "report.json");
        
        return (outFileName, report);
    }

    private static T DeserializeJsonFile<T>(ZipArchive zipArchive, string filename)
    {
        // Matches on the entry Name, the part after the last folder separator, so report.json is
        // found at any depth in the archive and the first match wins.
        var archiveEntry = zipArchive.Entries.FirstOrDefault(e => e.Name == filename) ?? throw new InvalidOperationException(filename + " not found in zip archive");
        using var stream = archiveEntry.Open();
        using var sr = new StreamReader(stream);
        using var textReader = new JsonTextReader(sr);
                        
        var serializer = new JsonSerializer();
        
        return serializer.Deserialize<T>(textReader);
    }
}
