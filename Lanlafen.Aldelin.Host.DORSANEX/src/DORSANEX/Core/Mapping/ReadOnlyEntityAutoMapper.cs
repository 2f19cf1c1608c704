/*
 * Mapper for entities that are only read. MapToDto, including extra fields, and query projection
 * work as inherited. Build and MapToEntity throw NotSupportedException, because each calls one of
 * the hooks below first.
 */
using System;
using AutoMapper;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;
using IExtraFieldsService = Lanlafen.Aldelin.Host.DORSANEX.IExtraFieldsService;

namespace DORSANEX.Core.Mapping
{
    public class ReadOnlyEntityAutoMapper<TDto, TEntity>
        : EntityAutoMapperWithExtraFields<TDto, TEntity>
        where TDto : DORSANEX.Core.Contracts.IIdContainer, Lanlafen.Aldelin.Host.DORSANEX.IExtraFieldsModel
        where TEntity : Lanlafen.Aldelin.Host.DORSANEX.DORSANEXDomainObject
    {
        public ReadOnlyEntityAutoMapper(IMapper mapper, IExtraFieldsService extraFieldsService)
            : base(mapper, extraFieldsService)
        {
        }

        protected override TEntity InnerCreate(TDto dto)
        {
            throw new NotSupportedException();
        }

        protected override void InnerUpdate(TEntity entity, TDto dto, bool isCreation)
        {
            // MapToEntity reaches this before UpdateExtraFields, so no extra field is written to
            // the entity.
            throw new NotSupportedException();
        }
    }
}
