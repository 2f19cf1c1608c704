/*
 * Produces xlsx reports for the background pipeline in LocalReportBuilder. It reads the template
 * whose ReportId matches options.ReportTemplateId, turns the request filters into Excel filters,
 * then asks ExcelReportService to render the workbook bytes.
 */
using System;
using System.Linq;
using System.Runtime.Caching;
using System.Threading;
using System.Threading.Tasks;
using DocumentFormat.OpenXml.Spreadsheet;
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Repository;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Host.Contracts;
using ParameterType = Lanlafen.Aldelin.Host.DORSANEX.ParameterType;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class LocalExcelReportBuilder : LocalReportBuilder
  {
    private readonly IInScopeExecutor<IRepository<ExcelReportTemplate>> excelReportTemplatesRepositoryExecutor;
    private readonly ExcelReportService excelReportService;

    protected override string ReportFileExtension => "xlsx";

    public LocalExcelReportBuilder(
      IInScopeExecutor<IRepository<ExcelReportTemplate>> excelReportTemplatesRepositoryExecutor,
      ExcelReportService excelReportService,
      ILogger<LocalExcelReportBuilder> logger)
      : base(DorsanexReportBuilderId.Excel, logger)
    {
      this.excelReportTemplatesRepositoryExecutor = excelReportTemplatesRepositoryExecutor;
      this.excelReportService = excelReportService;
    }

    public override async Task<byte[]> GenerateReportAsync(ReportOptions options, CancellationToken cancellation)
    {
      // Filtering repo might be stored in db, so we read once and release the scope.
      var (filters, templateData) = await excelReportTemplatesRepositoryExecutor.ExecuteReadAsync(
        async (excelReportTemplatesRepository) =>
        {
          var queried = excelReportTemplatesRepository.Get();
          // First throws when no template matches, and the base class then reports a Failed run.
          ExcelReportTemplate template = queried.First(t => t.ReportId == options.ReportTemplateId);

          var filters = await excelReportService.BuildFiltersAsync(template, options.Filters);
          // Filters are materialized and the template bytes fetched inside the scope, so nothing
          // depends on the repository once it is released.
          return (filters.ToArray(), template.GetActualFileData());
        });

      var excelProps = new ExcelReportProps(filters)
      {
        Initiator = options.User,
        CancellationToken = cancellation
      };

      // Cancellation reaches the service only through excelProps.CancellationToken.
      var excelFile = await excelReportService.GetReportAsync(options.ReportTemplateId, templateData, excelProps);

      return excelFile;
    }
  }
}
