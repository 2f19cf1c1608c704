/*
 * Exposes report generation over HTTP by report id. A POST queues a build with LocalReportBuilder,
 * whose callback runs PdfReportBuilder.BuildReport with the posted options. DELETE cancels the
 * build, and two GETs return the produced file and its log. Results are mapped so that an unknown
 * id gives 404, a known id without content gives 204, and content is sent as a file download.
 */
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Kpi.Reports;

[Route("api/[controller]")]
public class ReportsController : ControllerBase
{
    private readonly LocalReportBuilder localReportBuilder;
    private readonly PdfReportBuilder pdfReportBuilder;

    public ReportsController(
        LocalReportBuilder reportsService,
        PdfReportBuilder pdfReportBuilder)
    {
        localReportBuilder = reportsService;
        this.pdfReportBuilder = pdfReportBuilder;
    }

    [HttpPost("{reportId}")]
    public Task Start(Guid reportId, [FromBody] ReportTaskOptions data)
    {
        localReportBuilder.GenerateFile(
            reportId,
            data,
            async (logger, ct) =>
            {
                var report = await pdfReportBuilder.BuildReport(data, logger, ct);
                return report;
            });

        return Task.CompletedTask;
    }

    [HttpDelete("{reportId}")]
    public void Cancel(Guid reportId)
    {
        localReportBuilder.CancelReport(reportId);
    }

    [ProducesResponseType(typeof(byte[]), 200)]
    [ProducesResponseType(typeof(void), 204)]
    [ProducesResponseType(typeof(void), 404)]
    [HttpGet("{reportId}")]
    public ActionResult Get(Guid reportId)
    {
        var content = this.localReportBuilder.GetFile(reportId);
        return ToActionResult(content);
    }

    [ProducesResponseType(typeof(byte[]), 200)]
    [ProducesResponseType(typeof(void), 204)]
    [ProducesResponseType(typeof(void), 404)]
    [HttpGet("{reportId}/log")]
    public ActionResult Log(Guid reportId)
    {
        var content = this.localReportBuilder.GetLog(reportId);
        return ToActionResult(content);
    }

    /// <summary>
    /// The content type comes from the file name's extension, ignoring case. For example,
    /// "Report.PDF" is served as application/pdf, and an unknown extension as
    /// application/octet-stream.
    /// </summary>
    private ActionResult ToActionResult((string fileName, byte[]? content)? content)
    {
        if (content == null)
        {
            return NotFound();
        }

        var (fileName, fileContent) = content.Value;
        if (fileContent == null)
        {
            return NoContent();
        }

        var contentType = Path.GetExtension(fileName).ToLower() switch
        {
            ".pdf" => "application/pdf",
            ".log" => "text/plain",
            ".txt" => "text/plain",
            _ => "application/octet-stream",
        };

        return new FileContentResult(fileContent, contentType)
        {
            FileDownloadName = fileName
        };
    }
}
