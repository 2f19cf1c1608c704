/*
 * Maps subprogram entities to view models in two steps: an expression projects the columns, then
 * each result gets its extra field values and linked control programs from services. MapQuery
 * materialises the whole query at once and returns an in-memory queryable, while Map handles one
 * entity through the base mapper. Both paths read the subprogram extra-field definitions once,
 * then fetch one value per field per subprogram.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubprogramMapper<TDto> : MapperBase<ReferenceBookOfSubprograms, TDto>
    where TDto : class, ISubprogramModel, IExtraFieldsModel, new()
{
    private readonly IExtraFieldsService extraFieldsService;
    private readonly IMapperBase<ReferenceBookOfControlProgramType, ControlProgramTypeBaseViewModel> programTypeMapper;
    private readonly IMapperBase<ReferenceBookOfControlProgramProcessingType, ProcessingTypeBaseViewModel> processingTypeMapper;
    private readonly IRepository<SubprogramToControlProgramVersionLink> subprogramLinkRepository;

    /// <summary>
    /// Active is true when any version has status Active, so a subprogram with no versions maps as
    /// inactive; extra fields and linked programs are not part of this expression.
    /// </summary>
    protected override Expression<Func<ReferenceBookOfSubprograms, TDto>> MapExpression => entity => new TDto
    {
        Id = entity.Id,
        Name = entity.Name,
        ProgramType = this.programTypeMapper.Map(entity.ProgramType),
        ProcessingType = this.processingTypeMapper.Map(entity.ProcessingType),
        Category = entity.Category,
        Comment = entity.Comment,
        Active = entity.Versions.Any(version => version.VersionStatus == Status.Active)
    };

    public SubprogramMapper(
        IExtraFieldsService extraFieldsService,
        IMapperBase<ReferenceBookOfControlProgramType, ControlProgramTypeBaseViewModel> programTypeMapper,
        IMapperBase<ReferenceBookOfControlProgramProcessingType, ProcessingTypeBaseViewModel> processingTypeMapper,
        IRepository<SubprogramToControlProgramVersionLink> subprogramLinkRepository)
    {
        this.extraFieldsService = extraFieldsService;
        this.programTypeMapper = programTypeMapper;
        this.processingTypeMapper = processingTypeMapper;
        this.subprogramLinkRepository = subprogramLinkRepository;
    }

    public override IQueryable<TDto> MapQuery(IQueryable<ReferenceBookOfSubprograms> query)
    {
        // ToArray runs the query here, so filtering or paging that callers apply to the returned
        // queryable happens in memory over every mapped row.
        var models = query.Select(MapExpression).ToArray();
        var extraColumns = this.extraFieldsService.GetByOwnerFromDomain(ExtraFieldOwnerType.Subprogram).ToArray();

        foreach (var model in models)
        {
            // Keys are the extra field names, so two definitions sharing a name would make
            // ToDictionary throw; each value is looked up by subprogram id and field name.
            model.ExtraFields = extraColumns.ToDictionary(extraColumn => extraColumn.Item1.Name,
                extraColumn => this.extraFieldsService.GetExtraFieldValue<ReferenceBookOfSubprograms>(
                    model.Id, extraColumn.Item1.Name));

            model.LinkedControlPrograms = GetLinkedControlPrograms(model.Id);
        }

        return models.AsQueryable();
    }

    public override TDto Map(ReferenceBookOfSubprograms source)
    {
        var result = base.Map(source);

        var extraColumns = this.extraFieldsService.GetByOwnerFromDomain(ExtraFieldOwnerType.Subprogram).ToArray();
        result.ExtraFields = extraColumns.ToDictionary(extraColumn => extraColumn.Item1.Name, extraColumn =>
                this.extraFieldsService.GetExtraFieldValue<ReferenceBookOfSubprograms>(
                    result.Id, extraColumn.Item1.Name));

        result.LinkedControlPrograms = GetLinkedControlPrograms(source.Id);

        return result;
    }

    private IdNameModel[] GetLinkedControlPrograms(long subprogramId)
    {
        // Several links can reach versions of the same control program, so the projection to that
        // program's id and name passes through Distinct before ordering by name.
        return this.subprogramLinkRepository.Get().Where(link => link.Subprogram.Id == subprogramId)
            .Select(link => new IdNameModel
            {
                Id = link.VersionOfControlProgram.ControlProgram.Id,
                Name = link.VersionOfControlProgram.ControlProgram.Name
            })
            .Distinct()
            .OrderBy(n => n.Name).ToArray();
    }
}
