/*
 * MediatR notifications for report template changes: a snapshot of one builder's templates, plus
 * single add, update and delete events. Delete carries only the template Guid, while add and
 * update carry the full report.
 */
#region Usings

using MediatR;

#endregion

namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class TemplateNotification : INotification
{
	protected TemplateNotification() { }
	
	public class TemplatesSnapshot : TemplateNotification
	{
		public Guid BuilderGuid { get; set; }
		public ReportTemplateInfoDto[] Reports { get; set; }
	}
	
	public class TemplateDeleted : TemplateNotification
	{
		public Guid Guid { get; set; }
	}
	
	public class TemplateAdded : TemplateNotification
	{
		public ReportTemplateInfoDto Report { get; set; }
	}
	
	public class TemplateUpdated : TemplateNotification
	{
		public ReportTemplateInfoDto Report { get; set; }
	}
}
