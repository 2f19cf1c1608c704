using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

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

        public ThreeDimensionalModelMapper(IExtraFieldsService extraFieldsService, IMapperBase<ThreeDModelFile, ThreeDimensionalModelFile> fileMapper) : base(extraFieldsService)
        {
            this.fileMapper = fileMapper;
        }
    }
}
