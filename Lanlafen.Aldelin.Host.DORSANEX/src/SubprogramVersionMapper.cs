/*
 * Maps subprogram versions to view models through an expression, declaring SubprogramVersion as
 * the extra field owner type for the base mapper.
 */
using System;
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubprogramVersionMapper<TDto> : MapperWithExtraFields<SubprogramVersion, TDto>
    where TDto : class, ISubprogramVersionModel, IExtraFieldsModel, new()
{
    protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.SubprogramVersion;

    /// <summary>
    /// IsFileUploaded reports only whether a File is attached; the file name is copied separately
    /// and can be set without one.
    /// </summary>
    protected override Expression<Func<SubprogramVersion, TDto>> MapExpression => entity => new TDto
    {
        Id = entity.Id,
        SubprogramId = entity.Subprogram.Id,
        FileName = entity.FileName,
        FileFormat = entity.FileFormat,
        VersionDescription = entity.VersionDescription,
        VersionNumber = entity.VersionNumber,
        VersionStatus = entity.VersionStatus,
        IsFileUploaded = entity.File != null
    };

    public SubprogramVersionMapper(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
    {
    }
}
