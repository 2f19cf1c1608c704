/*
 * Projects a stored 3D model entity into its full view model. Scalar fields are copied, the
 * Corrections JSON string is deserialized back into an object, and the source file goes through
 * the injected file mapper. A null Corrections column gives null, and the stored text "null" also
 * deserializes to null. The owner type reported to the base class is ThreeDimensionalModel.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Маппер сущности <see cref="ReferenceBookOfThreeDModel"/> к модели представления <see cref="ThreeDimensionalModelViewModel"/>.
    /// </summary>
    public class ThreeDimensionalModelMapper: MapperWithExtraFields<ReferenceBookOfThreeDModel, ThreeDimensionalModelViewModel>
    {
        /// <summary>
        /// Maps the stored source file for the full view model.
        /// </summary>
        private readonly IMapperBase<ThreeDModelFile, ThreeDimensionalModelFile> fileMapper;

        /// <inheritdoc />
        protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ThreeDimensionalModel;

        /// <inheritdoc />
        protected override Expression<Func<ReferenceBookOfThreeDModel, ThreeDimensionalModelViewModel>> MapExpression =>
            entity =>
            new ThreeDimensionalModelViewModel {
                Id = entity.Id,
                Name = entity.Name,
                Description = entity.Description,
                Corrections = entity.Corrections != null ? JsonConvert.DeserializeObject<ThreeDimensionalModelCorrections>(entity.Corrections) : null,
                OriginalModelFile = fileMapper.Map(entity.OriginalModelFile)
            };

        /// <summary>
        /// MapExpression calls fileMapper.Map for every entity, so the file mapper passed here is
        /// needed whenever a model is mapped.
        /// </summary>
        public ThreeDimensionalModelMapper(IExtraFieldsService extraFieldsService, IMapperBase<ThreeDModelFile, ThreeDimensionalModelFile> fileMapper) : base(extraFieldsService)
        {
            this.fileMapper = fileMapper;
        }
    }
}
