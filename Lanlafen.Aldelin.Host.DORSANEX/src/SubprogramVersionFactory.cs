/*
 * Updates existing subprogram versions from input models but refuses to create them:
 * ConstructEntity always throws, and Validate performs no checks.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubprogramVersionFactory<TDto> : ReferenceBookEntityFactory<SubprogramVersion, TDto>
    where TDto : IIdContainer, ISubprogramVersionInputModel, IExtraFieldsModel
{
    protected override SubprogramVersion ConstructEntity(TDto dto)
    {
        // Any creation path that reaches construction fails with this exception.
        throw new InvalidOperationException("Version can be added only through ISubprogramService.AddNewVersion");
    }

    protected override void Validate(TDto dto)
    {
    }

    /// <summary>
    /// Copies only description, number, file name and format; the creation flag, owning subprogram,
    /// status and extra fields are not touched here.
    /// </summary>
    protected override void InternalUpdate(SubprogramVersion entity, TDto dto, bool isCreation)
    {
        entity.VersionDescription = dto.VersionDescription;
        entity.VersionNumber = dto.VersionNumber;
        entity.FileName = dto.FileName;
        entity.FileFormat = dto.FileFormat;
    }

    public SubprogramVersionFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService, IRepositoryExceptionBuilder exceptionBuilder) : base(databaseContext, extraFieldsService, exceptionBuilder)
    {
    }
}
