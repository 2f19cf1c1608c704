/*
 * Carries report template id, builder and filter data between layers, plus names keyed by culture
 * or a single name in subclasses.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ReportTemplateInfoBaseDto : IIdContainer
{
	public long Id { get; set; }

	public Guid Guid { get; set; }

	public Guid BuilderGuid { get; set; }

	public string? Filters { get; set; }
}

public class ReportTemplateInfoDto: ReportTemplateInfoBaseDto
{
	public Dictionary<string, string>? Names { get; set; }

	/// <summary>
	/// Merges a partial update, where an empty Guid or a null value means unchanged. Id is never
	/// copied, and Names is replaced as a whole.
	/// </summary>
	public void UpdateWith(ReportTemplateInfoDto report)
	{
		if(report.Guid != Guid.Empty) Guid = report.Guid;
		if(report.BuilderGuid != Guid.Empty) BuilderGuid = report.BuilderGuid;
		if(report.Filters != null) Filters = report.Filters;
		if(report.Names != null) Names = report.Names;
	}
}

public class ReportTemplateLocalizedInfoDto : ReportTemplateInfoDto
{
	public string? Name { get; set; }
}
