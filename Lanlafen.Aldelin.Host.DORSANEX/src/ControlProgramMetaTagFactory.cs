/*
 * Builds control program tag reference book entities from an incoming DTO, on top of the generic
 * reference book factory. ConstructEntity supplies a blank entity, and Validate rejects an empty
 * code, reporting it under the view model's Code name. InternalUpdate copies Code and Behaviour
 * directly, but passes the description through the base class's SetLocalizableFields together with
 * the isCreation flag. The database context, extra fields service and exception builder go to the
 * base constructor unchanged.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramMetaTagFactory<TDto> : ReferenceBookEntityFactory<ReferenceBookOfControlProgramTag, TDto> 
        where TDto : IIdContainer, IControlProgramMetaTagInputModel, IExtraFieldsModel
    {
        protected override ReferenceBookOfControlProgramTag ConstructEntity(TDto dto)
        {
            return new ReferenceBookOfControlProgramTag();
        }

        protected override void Validate(TDto dto)
        {
            ValidateRequired(() => string.IsNullOrEmpty(dto.Code), nameof(ControlProgramMetaTagViewModel.Code));
        }

        protected override void InternalUpdate(ReferenceBookOfControlProgramTag entity, TDto dto, bool isCreation)
        {
            SetLocalizableFields(() =>
            {
                entity.Description = dto.Description;
            }, isCreation);
            entity.Code = dto.Code;
            entity.Behaviour = dto.Behaviour;
        }

        public ControlProgramMetaTagFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService, IRepositoryExceptionBuilder exceptionBuilder)
            : base(databaseContext, extraFieldsService, exceptionBuilder)
        {
        }
    }
}
