/*
 * Defines the mapping between ReportTemplateInfo and any report DTO. The two public map methods
 * are sealed and always set the shared properties first. They then pass the builder through
 * AddExtraProperties, which subclasses override to add their own properties, before Build is
 * called.
 */
using DORSANEX.Core.DO;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX;


public abstract class ReportMapBaseSetup<TDTO> : MapSetup<ReportTemplateInfo, TDTO> where TDTO : ReportTemplateInfoBaseDto
{
	public sealed override PropertiesMap<ReportTemplateInfo, TDTO> GetEntityPropertiesMapping()
	=> AddExtraProperties(
		PropertiesMapBuilder()
			.Set(entity => entity.Filters, dto => dto.Filters)
			.Set(entity => entity.Guid, dto => dto.Guid)
			.Set(entity => entity.BuilderGuid, dto => dto.BuilderGuid))
		.Build();

	public sealed override DtoPropertiesMap<TDTO, ReportTemplateInfo> GetMappingToDto()
	=> AddExtraProperties(new DtoPropertiesMapBuilder<TDTO, ReportTemplateInfo>()
			.Set(dto => dto.Filters, entity => entity.Filters)
			.Set(dto => dto.Guid, entity => entity.Guid)
			.Set(dto => dto.BuilderGuid, entity => entity.BuilderGuid)
			.Set(dto => dto.Id, entity => entity.Id))
		.Build();

	protected virtual PropertiesMapBuilder<ReportTemplateInfo, TDTO> AddExtraProperties(PropertiesMapBuilder<ReportTemplateInfo, TDTO> propertiesMapBuilder)
	=> propertiesMapBuilder;

	protected virtual DtoPropertiesMapBuilder<TDTO, ReportTemplateInfo> AddExtraProperties(DtoPropertiesMapBuilder<TDTO, ReportTemplateInfo> dtoPropertiesMapBuilder)
	=> dtoPropertiesMapBuilder;
}
