/*
 * Turns subprogram input models into entities: Build validates, constructs an empty entity, copies
 * fields in creation mode, then builds a SubprogramVersion from the finished entity.
 */
using System.Linq;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubprogramFactory<TDto> : ReferenceBookEntityFactory<ReferenceBookOfSubprograms, TDto>
    where TDto : IIdContainer, ISubprogramInputModel, IExtraFieldsModel
{

    protected override ReferenceBookOfSubprograms ConstructEntity(TDto dto)
    {
        return new ReferenceBookOfSubprograms();
    }

    protected override void Validate(TDto dto)
    {
        // Each check fails with the entity property's name when its lambda returns true; an empty
        // name counts as missing, just like null.
        ValidateRequired(
            () => string.IsNullOrEmpty(dto.Name),
            nameof(ReferenceBookOfSubprograms.Name)
            );
        ValidateRequired(
            () => !dto.ProgramTypeId.HasValue,
            nameof(ReferenceBookOfSubprograms.ProgramType)
            );
        ValidateRequired(
            () => !dto.ProcessingTypeId.HasValue,
            nameof(ReferenceBookOfSubprograms.ProcessingType)
            );
    }

    public override ReferenceBookOfSubprograms Build(TDto dto)
    {
        Validate(dto);
        var entity = ConstructEntity(dto);
        InternalUpdate(entity, dto, true);
        // Comes after InternalUpdate so the version is built from an entity whose fields are
        // already filled.
        new SubprogramVersion(entity);
        return entity;
    }

    protected override void InternalUpdate(ReferenceBookOfSubprograms entity, TDto dto, bool isCreation)
    {
        // Name, category and comment go through SetLocalizableFields together with the creation
        // flag; both type ids are then resolved to entities through Query.
        SetLocalizableFields(() =>
        {
            entity.Name = dto.Name;
            entity.Category = dto.Category;
            entity.Comment = dto.Comment;
        }, isCreation);
        entity.ProgramType = Query.Single<ReferenceBookOfControlProgramType>(dto.ProgramTypeId);
        entity.ProcessingType = Query.Single<ReferenceBookOfControlProgramProcessingType>(dto.ProcessingTypeId);
    }

    public SubprogramFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService, IRepositoryExceptionBuilder exceptionBuilder) : base(databaseContext, extraFieldsService, exceptionBuilder)
    {
    }
}
