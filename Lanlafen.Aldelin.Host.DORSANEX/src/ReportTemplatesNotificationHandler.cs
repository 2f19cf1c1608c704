/*
 * MediatR handler that keeps a repository of report template infos in step with template
 * notifications, matching templates by Guid. Updates insert or overwrite, adds are refused with a
 * log entry when the Guid is already stored or the builder Guid is neither the Excel builder nor a
 * known microservice, and deletes remove the matching record if one exists.
 */
#region Usings

using DORSANEX.Core.Repository;
using MediatR;
using Microsoft.Extensions.Logging;

#endregion

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class ReportTemplatesNotificationHandler
	: INotificationHandler<TemplateNotification.TemplatesSnapshot>,
		INotificationHandler<TemplateNotification.TemplateUpdated>,
		INotificationHandler<TemplateNotification.TemplateAdded>,
		INotificationHandler<TemplateNotification.TemplateDeleted> {
	private readonly IRepository<ReportTemplateInfoDto> repository;
	private readonly IRepository<MicroserviceSettings> microservicesRepository;
	private readonly ILogger<ReportTemplatesNotificationHandler> logger;
	
	public ReportTemplatesNotificationHandler(
		IRepository<ReportTemplateInfoDto> repository,
		IRepository<MicroserviceSettings> microservicesRepository,
		ILogger<ReportTemplatesNotificationHandler> logger) {
		this.repository = repository;
		this.microservicesRepository = microservicesRepository;
		this.logger = logger;
	}
	
	public Task Handle(TemplateNotification.TemplateUpdated notification, CancellationToken cancellationToken) {
		var newReport = notification.Report;
		// An update for an unknown Guid is added as new, and this path does not check the builder
		// Guid.
		var existingReport = repository.Get()
			.Where(r => r.Guid == newReport.Guid)
			.FirstOrDefault();

		if (existingReport != null) {
			// The stored instance takes the new data and is the one passed to Update.
			existingReport.UpdateWith(newReport);
			repository.Update(existingReport);
		}
		else {
			repository.Add(newReport);
		}

		return Task.CompletedTask;
	}

	public Task Handle(TemplateNotification.TemplateAdded notification, CancellationToken cancellationToken) {
		if (repository.Get().Any(t => t.Guid == notification.Report.Guid)) {
			logger.LogWarning("Report {guid} is already registered", notification.Report.Guid);
		} else {
			if (BuilderGuidIsValid(notification.Report.BuilderGuid))
				repository.Add(notification.Report);
		}

		return Task.CompletedTask;
	}

	public Task Handle(TemplateNotification.TemplateDeleted notification, CancellationToken cancellationToken) {
		// A delete for an unknown Guid does nothing.
		var report = repository.Get()
			.Where(r => r.Guid == notification.Guid)
			.FirstOrDefault();

		if (report != null) {
			// Removal goes by the stored record's Id, not by the template Guid.
			repository.Delete(report.Id);
		}

		return Task.CompletedTask;
	}

	/// <summary>
	/// canBeEmpty is false at its one call here, so Guid.Empty passes only if it matches the Excel
	/// id or a stored microservice Guid.
	/// </summary>
	private bool BuilderGuidIsValid(Guid builderGuid, bool canBeEmpty = false) {
		var result = (builderGuid == Guid.Empty && canBeEmpty) || builderGuid == DorsanexReportBuilderId.Excel || 
					 microservicesRepository.Get().Any(s => s.Guid == builderGuid);
		if (!result) {
			// After this log the caller adds nothing and returns normally.
			logger.LogError("Unknown microservice guid {guid} tries to register templates", builderGuid);
		}

		return result;
	}
}
