/*
 * Maps a 3D model reference-book entity to a caller-chosen DTO through an expression tree that
 * copies only the id, name and description.
 */
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Маппер сущности <see cref="ReferenceBookOfThreeDModel" /> к модели представления <typeparamref name="TDto" />.
    /// </summary>
    public class ThreeDimensionalBaseModelMapper<TDto>: MapperWithExtraFields<ReferenceBookOfThreeDModel, TDto>
        where TDto: class, IThreeDimensionalModelBaseModel, IExtraFieldsModel, new()
    {
        /// <inheritdoc />
        protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ThreeDimensionalModel;

        /// <inheritdoc />
        protected override Expression<Func<ReferenceBookOfThreeDModel, TDto>> MapExpression =>
            entity =>
            new TDto {
                Id = entity.Id,
                Name = entity.Name,
                Description = entity.Description
            };

        /// <summary>
        /// Only forwards the extra fields service. Corrections and the model file are not part of
        /// this mapping.
        /// </summary>
        public ThreeDimensionalBaseModelMapper(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
        {
        }
    }
}
