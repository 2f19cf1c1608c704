/*
 * Maps downtime reason type entities to DTOs through an expression tree built by hand. The tree
 * creates a TDto and sets only its Id and Name. Because the mapping is an expression rather than a
 * compiled delegate, it stays inspectable as a tree.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Context;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class DowntimeReasonTypeMapper<TDto> : MapperWithExtraFields<ReferenceBookOfDowntimeReasonType, TDto>
		where TDto : class, IDowntimeReasonTypeModel, IExtraFieldsModel, new()
	{
		public DowntimeReasonTypeMapper(IExtraFieldsService extraFieldsService)
			: base(extraFieldsService)
		{
		}

		protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.DowntimeReasonType;

		protected override Expression<Func<ReferenceBookOfDowntimeReasonType, TDto>> MapExpression
		{
			// Each setter is found by its accessor name on the interface, IModelWithId or
			// IDowntimeReasonTypeModel, because TDto is known only through its constraints. The
			// tree is equivalent to entity => new TDto { Id = entity.Id, Name = entity.Name }.
			get
			{
				var entity = Expression.Parameter(typeof(ReferenceBookOfDowntimeReasonType), "entity");
				return Expression.Lambda<Func<ReferenceBookOfDowntimeReasonType, TDto>>(
					Expression.MemberInit(
						Expression.New(typeof(TDto)),
						Expression.Bind(typeof(IModelWithId).GetMethod("set_" + nameof(IModelWithId.Id), new Type[] { typeof(long) }), Expression.Property(entity, nameof(DORSANEXDomainObject.Id))),
						Expression.Bind(typeof(IDowntimeReasonTypeModel).GetMethod("set_" + nameof(IDowntimeReasonTypeModel.Name), new Type[] { typeof(string) }), Expression.Property(entity, nameof(ReferenceBookOfDowntimeReasonType.Name)))
					),
					entity);
			}
		}
	}
}
