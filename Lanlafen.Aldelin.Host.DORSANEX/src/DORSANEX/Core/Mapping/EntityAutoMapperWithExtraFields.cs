/*
 * Adds extra fields to the AutoMapper base. Reading maps the entity first, then fills a
 * name-to-value dictionary from the extra fields service. Writing runs the subclass hooks
 * InnerCreate and InnerUpdate, then pushes the DTO's extra fields into the entity through the same
 * service.
 */
using System.Linq;
using AutoMapper;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;
using IExtraFieldsService = Lanlafen.Aldelin.Host.DORSANEX.IExtraFieldsService;

namespace DORSANEX.Core.Mapping
{
    public abstract class EntityAutoMapperWithExtraFields<TDto, TEntity> : EntityAutoMapper<TDto, TEntity>
        where TDto : DORSANEX.Core.Contracts.IIdContainer, Lanlafen.Aldelin.Host.DORSANEX.IExtraFieldsModel
        where TEntity : Lanlafen.Aldelin.Host.DORSANEX.DORSANEXDomainObject
    {
        private readonly IExtraFieldsService extraFieldsService;

        protected abstract TEntity InnerCreate(TDto dto);
        protected abstract void InnerUpdate(TEntity entity, TDto dto, bool isCreation);

        public override TDto MapToDto(TEntity entity)
        {
            // Base mapping must run first, because the extra field lookup below reads dto.Id,
            // which this mapping fills.
            var dto = base.MapToDto(entity);
            
            // Keyed by each field's name for the entity's owner type; a repeated name makes
            // ToDictionary throw.
            dto.ExtraFields = extraFieldsService
                .GetByOwnerFromDomain(ExtraFieldOwnerTypeExtensions.GetExtraFireldOwnerType<TEntity>())
                .ToDictionary(
                    extraColumn => extraColumn.Item1.Name,
                    extraColumn => extraFieldsService.GetExtraFieldValue<TEntity>(
                        dto.Id,
                        extraColumn.Item1.Name));

            return dto;
        }

        public override TEntity Build(TDto dto)
        {
            var entity = InnerCreate(dto);
            // isCreation lets InnerUpdate tell a new entity from an edit; extra fields are written
            // only after both hooks.
            InnerUpdate(entity, dto, isCreation: true);
            UpdateExtraFields(entity, dto);
            return entity;
        }

        public override TEntity MapToEntity(TEntity currentEntity, TDto dto)
        {
            InnerUpdate(currentEntity, dto, isCreation: false);
            UpdateExtraFields(currentEntity, dto);
            return currentEntity;
        }

        private void UpdateExtraFields(TEntity entity, TDto model)
        {
            extraFieldsService.FillExtraFields(
                entity,
                model.ExtraFields.ToDictionary(
                    x => x.Key,
                    x => x.Value?.ToString()));
        }

        protected EntityAutoMapperWithExtraFields(IMapper mapper, IExtraFieldsService extraFieldsService)
            : base(mapper)
        {
            this.extraFieldsService = extraFieldsService;
        }
    }
}
