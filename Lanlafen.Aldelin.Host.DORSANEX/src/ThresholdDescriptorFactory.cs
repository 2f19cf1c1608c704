/*
 * Builds and updates threshold descriptor entities from a single base model type. ConstructEntity
 * gives each new entity a fresh InnerGuid along with the name, color, type and tolerant value.
 * InternalUpdate copies those four plus severity and sort order. Validate runs the base checks
 * first, then requires a name and a color in #RRGGBB form.
 */
using System.Text.RegularExpressions;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Фабрика сущности и view-модели <see cref="ThresholdDescriptor" /> / <see cref="ThresholdDescriptorBaseModel" />.
    /// </summary>
    public class ThresholdDescriptorFactory: ReferenceBookEntityFactory<ThresholdDescriptor, ThresholdDescriptorBaseModel>
    {
        /// <inheritdoc/>
        protected override ThresholdDescriptor ConstructEntity(ThresholdDescriptorBaseModel dto)
        {
            // InnerGuid is assigned only here, so every later update keeps the value generated at
            // creation.
            return new ThresholdDescriptor {
                InnerGuid = Guid.NewGuid(),
                Name = dto.Name,
                Color = dto.Color,
                Type = dto.Type,
                TolerantValue = dto.TolerantValue
            };
        }

        /// <inheritdoc/>
        protected override void Validate(ThresholdDescriptorBaseModel dto)
        {
            base.Validate(dto);
            ValidateRequired(() => string.IsNullOrEmpty(dto.Name), nameof(ThresholdDescriptor.Name));
            ValidateRequired(() => string.IsNullOrEmpty(dto.Color), nameof(ThresholdDescriptor.Color));
            Validate(() => !this.colorRegex.IsMatch(dto.Color), nameof(ThresholdDescriptor.Color), "incorrectColorFormat");
        }

        /// <inheritdoc/>
        protected override void InternalUpdate(ThresholdDescriptor entity, ThresholdDescriptorBaseModel dto, bool isCreation)
        {
            // Name, color, type and tolerant value repeat what ConstructEntity set, while severity
            // and sort order are assigned only here.
            entity.Name = dto.Name;
            entity.Color = dto.Color;
            entity.Type = dto.Type;
            entity.TolerantValue = dto.TolerantValue;
            entity.Severity = dto.Severity;
            entity.SortOrder = dto.SortOrder;
        }

        public ThresholdDescriptorFactory(
            IDatabaseContext databaseContext,
            IExtraFieldsService extraFieldsService,
            IRepositoryExceptionBuilder exceptionBuilder)
            : base(databaseContext, extraFieldsService, exceptionBuilder)
        {
        }

        /// <summary>
        /// Requires a hash sign and exactly six hex digits. Example: "#A0b1C2" passes, while
        /// "#A0B1C" and "A0B1C2" fail.
        /// </summary>
        private readonly Regex colorRegex = new Regex("^#[0-9a-fA-F]{6}$");
    }
}
