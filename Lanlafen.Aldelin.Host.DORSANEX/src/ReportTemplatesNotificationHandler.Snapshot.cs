#region Usings

using MediatR;

#endregion

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class ReportTemplatesNotificationHandler {
	/// <summary>
	/// The snapshot is the builder's whole template set: its templates are added or updated, and
	/// the builder's stored templates missing from it are deleted. A snapshot from an unknown
	/// builder is dropped.
	/// </summary>
	public Task Handle(TemplateNotification.TemplatesSnapshot notification, CancellationToken cancellationToken) {
		if (!BuilderGuidIsValid(notification.BuilderGuid))
			return Task.CompletedTask;

		var reports = notification.Reports ?? Array.Empty<ReportTemplateInfoDto>();
		var stored = repository.Get()
			.Where(r => r.BuilderGuid == notification.BuilderGuid)
			.ToList();

		foreach (var report in stored.Where(s => reports.All(r => r.Guid != s.Guid)))
			repository.Delete(report.Id);

		foreach (var report in reports) {
			var existingReport = stored.FirstOrDefault(s => s.Guid == report.Guid);
			if (existingReport != null) {
				existingReport.UpdateWith(report);
				repository.Update(existingReport);
			}
			else {
				repository.Add(report);
			}
		}

		return Task.CompletedTask;
	}
}
