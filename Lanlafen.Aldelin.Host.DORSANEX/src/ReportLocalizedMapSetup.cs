/*
 * Extends the base report mapping with the single Name property, in both the entity-to-DTO and the
 * DTO-to-entity direction, for the localized report DTO. Calling base first keeps the shared
 * Filters, Guid, BuilderGuid and Id mappings.
 */
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ReportLocalizedMapSetup : ReportMapBaseSetup<ReportTemplateLocalizedInfoDto>
{
	protected override DtoPropertiesMapBuilder<ReportTemplateLocalizedInfoDto, ReportTemplateInfo> AddExtraProperties(DtoPropertiesMapBuilder<ReportTemplateLocalizedInfoDto, ReportTemplateInfo> dtoPropertiesMapBuilder)
	=> base.AddExtraProperties(dtoPropertiesMapBuilder)
		.Set(entity => entity.Name, dto => dto.Name);

	protected override PropertiesMapBuilder<ReportTemplateInfo, ReportTemplateLocalizedInfoDto> AddExtraProperties(PropertiesMapBuilder<ReportTemplateInfo, ReportTemplateLocalizedInfoDto> propertiesMapBuilder)
	=> base.AddExtraProperties(propertiesMapBuilder)
		.Set(dto => dto.Name, entity => entity.Name);
}
