/*
 * Builds and updates stop/skip operation reason entities from input DTOs on top of the
 * reference-book factory base. Validate requires a name, a color in #RRGGBB hexadecimal form and a
 * sort order. ConstructEntity returns a blank entity, which InternalUpdate then fills from the
 * DTO. For a new entity with no sort order, the injected sort order getter supplies one.
 */
using System.Text.RegularExpressions;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Фабрика сущности и модели представления <see cref="OperationRunSuspendReason"/> / <typeparamref name="TDto"/>.
    /// </summary>
    public class SuspendingSkippingOperationReasonFactory<TDto>: ReferenceBookEntityFactory<OperationRunSuspendReason, TDto>
        where TDto: IIdContainer, ISuspendingSkippingOperationReasonInputModel, IExtraFieldsModel
    {
        /// <summary>
        /// Accepts exactly a hash sign followed by six hex digits of either case. The anchors
        /// reject extra text at either end. Example: "#00ff7F" matches, while "#0f7" and "00FF7F"
        /// do not.
        /// </summary>
        private readonly Regex colorRegex = new Regex("^#[0-9a-fA-F]{6}$");

        private readonly ISortOrderGetter sortOrderGetter;

        /// <inheritdoc/>
        protected override OperationRunSuspendReason ConstructEntity(TDto dto)
        {
            // Returns an empty entity whose fields are all set afterwards by InternalUpdate.
            return new OperationRunSuspendReason();
        }

        /// <inheritdoc/>
        protected override void Validate(TDto dto)
        {
            ValidateRequired(() => string.IsNullOrEmpty(dto.Name), nameof(SuspendingSkippingOperationReasonInputModel.Name));
            ValidateRequired(() => string.IsNullOrEmpty(dto.Color), nameof(SuspendingSkippingOperationReasonInputModel.Color));
            // Adds the format rule under the "incorrectColorFormat" key, separate from the
            // required-field rule on the same Color field.
            Validate(() => !this.colorRegex.IsMatch(dto.Color), nameof(SuspendingSkippingOperationReasonInputModel.Color), "incorrectColorFormat");
            ValidateRequired(() => !dto.SortOrder.HasValue, nameof(SuspendingSkippingOperationReasonInputModel.SortOrder));
        }

        /// <inheritdoc/>
        protected override void InternalUpdate(OperationRunSuspendReason entity, TDto dto, bool isCreation)
        {
            // Name goes through SetLocalizableFields together with the creation flag, while the
            // remaining fields are assigned directly.
            this.SetLocalizableFields(() => entity.Name = dto.Name, isCreation);
            entity.Code = dto.Code;
            entity.Color = dto.Color;
            entity.IsAdditionalTime = dto.IsAdditionalTime;
            // A supplied order overwrites the stored one. When an update supplies none, the entity
            // keeps its existing order.
            if (dto.SortOrder.HasValue) {
                entity.SortOrder = dto.SortOrder.Value;
            }
            else {
                if (isCreation) {
                    entity.SortOrder = this.sortOrderGetter.GetNextSortOrder<ReferenceBookReasonsOfOvertime>();
                }
            }

            this.SetLocalizableFields(() => entity.Name = dto.Name, isCreation);
        }

        public SuspendingSkippingOperationReasonFactory(IDatabaseContext databaseContext,
            IExtraFieldsService extraFieldsService,
            IRepositoryExceptionBuilder exceptionBuilder,
            ISortOrderGetter sortOrderGetter)
            : base(databaseContext, extraFieldsService, exceptionBuilder)
        {
            this.sortOrderGetter = sortOrderGetter;
        }
    }
}
