/*
 * Creates and updates 3D model reference-book entities from input DTOs. Build does not use
 * ConstructEntity: it validates, creates the entity around a new file object made from the DTO's
 * file name and bytes, and then fills it through InternalUpdate as a creation. Updates reuse
 * InternalUpdate, which sets the localizable name and description and stores the corrections as a
 * JSON string.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Фабрика сущности и модели представления <see cref="ReferenceBookOfThreeDModel"/> / <typeparamref name="TDto"/>.
    /// </summary>
    public class ThreeDimensionalModelFactory<TDto> : ReferenceBookEntityFactory<ReferenceBookOfThreeDModel, TDto>
        where TDto : IIdContainer, IThreeDimensionalModelInputModel, IExtraFieldsModel
    {
        /// <inheritdoc />
        protected override ReferenceBookOfThreeDModel ConstructEntity(TDto dto)
        {
            // Throws because the entity needs its file at construction, which the overridden Build
            // supplies.
            throw new NotSupportedException();
        }

        public override ReferenceBookOfThreeDModel Build(TDto dto)
        {
            this.Validate(dto);
            // The file is set only when the entity is created. InternalUpdate does not touch it,
            // so updates keep the original file.
            var entity = new ReferenceBookOfThreeDModel(new ThreeDModelFile(dto.OriginalModelFileName, dto.FileData));
            this.InternalUpdate(entity, dto, true);
            return entity;
        }

        /// <inheritdoc />
        protected override void Validate(TDto dto)
        {
            ValidateRequired(() => string.IsNullOrEmpty(dto.Name), nameof(dto.Name));
        }

        /// <inheritdoc />
        protected override void InternalUpdate(ReferenceBookOfThreeDModel entity, TDto dto, bool isCreation)
        {
            this.SetLocalizableFields(() => {
                entity.Name = dto.Name;
                entity.Description = dto.Description;
            }, isCreation);
            // Json.NET takes the property names from the JsonProperty attributes. Example: a
            // rotation of 90 about Y is stored as {"rotation":{"x":0.0,"y":90.0,"z":0.0}}, and
            // null Corrections is stored as the text null.
            entity.Corrections = JsonConvert.SerializeObject(dto.Corrections);
        }

        /// <inheritdoc />
        public ThreeDimensionalModelFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService, IRepositoryExceptionBuilder exceptionBuilder) : base(databaseContext, extraFieldsService, exceptionBuilder)
        {
        }
    }
}
