/*
 * Contract for report template storage: the queries return DTO snapshots, while GetPdf, Add,
 * Update and Delete work on full PdfReportTemplate records keyed by Guid.
 */
using System;
using System.Linq;

namespace DORSANEX.Kpi.Reports;

public interface IReportsRepository
{
    IQueryable<ReportTemplateDto> Get();

    IQueryable<ReportTemplateDto> GetAll();
    ReportTemplateDto? Get(Guid templateGuid);
    PdfReportTemplate GetPdf(Guid id);
    void Delete(Guid id);
    PdfReportTemplate Add(PdfReportTemplate entity);
    PdfReportTemplate Update(PdfReportTemplate entity);
}
