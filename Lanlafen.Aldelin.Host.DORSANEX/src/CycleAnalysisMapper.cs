/*
 * Projects cycle-analysis entities into DTOs, copying Id and Name, and tags extra fields with the
 * CycleAnalysisType owner type.
 */
using System.Linq.Expressions;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class CycleAnalysisMapper<TDto> : MapperWithExtraFields<ReferenceBookOfCycleAnalize, TDto>
	where TDto : class, ICycleAnalysisModel, IExtraFieldsModel, new()
{
	public CycleAnalysisMapper(IExtraFieldsService extraFieldsService) : base(extraFieldsService) { }

	protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.CycleAnalysisType;

	protected override Expression<Func<ReferenceBookOfCycleAnalize, TDto>> MapExpression =>
		entity => new TDto
		{
			Id = entity.Id,
			Name = entity.Name,
		};
}
