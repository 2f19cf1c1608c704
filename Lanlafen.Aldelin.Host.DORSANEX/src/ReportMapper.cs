/*
 * Maps report DTOs onto existing ReportTemplateInfo entities through the registered map setups,
 * then applies localized names separately.
 */
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class ReportMapper : EntityMapper<ReportTemplateInfoDto, ReportTemplateInfo>
{
	private readonly IDatabaseContext databaseContext;

	public ReportMapper(IDtoMapSetup<ReportTemplateInfo, ReportTemplateInfoDto> dtoMapSetup, IEntityMapSetup<ReportTemplateInfo, ReportTemplateInfoDto> entityMapSetup,IServiceProvider serviceProvider, IDatabaseContext databaseContext)
	: base(dtoMapSetup, entityMapSetup, serviceProvider)
	{
		this.databaseContext = databaseContext;
	}

	public override ReportTemplateInfo MapToEntity(ReportTemplateInfo currentEntity, ReportTemplateInfoDto dto)
	{
		var result = base.MapToEntity(currentEntity, dto);
		// Names is not part of the property map, so it goes through CoerceLocalizations
		// afterwards. A null Names leaves the entity's existing localizations untouched.
		if(dto.Names != null) CoerceLocalizations(currentEntity, dto.Names);
		return result;
	}
}
