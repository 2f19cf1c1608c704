/*
 * Maps a stop/skip operation reason entity to a caller-chosen DTO type through an expression tree.
 * The expression copies the id, name, code, color, sort order and additional-time flag.
 */
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Маппер сущности <see cref="OperationRunSuspendReason"/> к модели представления <typeparamref name="TDto"/>.
    /// </summary>
    public class SuspendingSkippingOperationReasonMapper<TDto>: MapperWithExtraFields<OperationRunSuspendReason, TDto>
        where TDto: class, ISuspendingSkippingOperationReasonModel, IExtraFieldsModel, new()
    {
        /// <summary>
        /// Tells the extra-fields base class which owner type these entities are. The expression
        /// itself never sets ExtraFields.
        /// </summary>
        protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.SuspendingSkippingOperationReason;

        protected override Expression<Func<OperationRunSuspendReason, TDto>> MapExpression =>
            entity =>
            new TDto {
                Id = entity.Id,
                Name = entity.Name,
                Code = entity.Code,
                Color = entity.Color,
                SortOrder = entity.SortOrder,
                IsAdditionalTime = entity.IsAdditionalTime
            };

        public SuspendingSkippingOperationReasonMapper(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
        {
        }
    }
}
