/*
 * Builds a new ReportTemplateInfo in the current database session from a DTO, copying its ids and
 * filters and assigning localized names.
 */
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;


public class ReportEntityFactory : IDataObjectsEntityFactory<ReportTemplateInfo, ReportTemplateInfoDto>
{
	private readonly IDatabaseContext databaseContext;

	public ReportEntityFactory(IDatabaseContext databaseContext)
	{
		this.databaseContext = databaseContext;
	}

	public ReportTemplateInfo Build(ReportTemplateInfoDto dto)
	{
		var result = new ReportTemplateInfo(databaseContext.Session)
		{
			Guid = dto.Guid,
			BuilderGuid = dto.BuilderGuid,
			Filters = dto.Filters
		};
		if(dto.Names != null)
			LocalizationManager.ExecuteForSupportedLanguages(() =>
			{
				// Names is keyed by culture name, such as "en-US". Languages without an entry
				// leave Name unset.
				if(dto.Names.TryGetValue(LocalizationManager.CurrentCulture.Name, out var name)) result.Name = name;
			});
		return result;
	}
}
