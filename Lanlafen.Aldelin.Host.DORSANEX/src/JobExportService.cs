/*
 * Hands the injected serializer, job sender and scoped builder to the base export service. It
 * overrides Validate to check generated XML against the job export schema through
 * XmlExportJobValidator, building a fresh validator for each call.
 */
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.Logging;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class JobExportService : CommonExportService<JobExportRequestBase, XmlExportJobRoot>, IJobExportService
  {
    protected override void Validate(string xml)
    {
      var validator = new XmlExportJobValidator(localizer);
      validator
        .Validate(xml)
        .EnsureValid();
    }

    public JobExportService(
      IXmlSerializer<XmlExportJobRoot> xmlSerializer, IJobExportSender sender,
      IInScopeExecutor<IExportBuilder<JobExportRequestBase, XmlExportJobRoot>> xmlBuilder, 
      ILogger<IJobExportService> logger,
      IntegrationSettings settings, ILocalizationService localizer) : base(xmlSerializer, sender, xmlBuilder, settings, logger, localizer)
    {
    }
  }
}
