/*
 * Maps control-program entities to any control-program DTO type, with extra fields handled by
 * MapperWithExtraFields under the ControlProgram owner type. The mapping is an expression tree in
 * which program type, processing type and department go through injected mappers, while name,
 * category, comment and channel are copied directly.
 */
using System.Linq.Expressions;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ControlProgramMapper<TDto> : MapperWithExtraFields<ReferenceBookOfControlPrograms, TDto>
    where TDto: class, IControlProgramModel, IExtraFieldsModel, new()
  {
    /// <summary>
    /// These three mappers are called from inside the MapExpression tree, so the tree holds calls
    /// to them. None of those calls runs until the expression is compiled or translated.
    /// </summary>
    private readonly IMapperBase<ReferenceBookOfControlProgramType, ControlProgramTypeBaseViewModel> programTypeMapper;
    private readonly IMapperBase<ReferenceBookOfControlProgramProcessingType, ProcessingTypeBaseViewModel> processingTypeMapper;
    /// <summary>
    /// The entity's Department can be null, since the factory clears it when no id is given.
    /// </summary>
    private readonly IMapperBase<DORSANEXDepartment, IdNameModel> departmentMapper;

    /// <inheritdoc />
    protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ControlProgram;

    /// <inheritdoc />
    protected override Expression<System.Func<ReferenceBookOfControlPrograms, TDto>> MapExpression =>
      entity => new TDto
      {
        Id = entity.Id,
        Name = entity.Name,
        ProgramType = programTypeMapper.Map(entity.ProgramType),
        ProcessingType = processingTypeMapper.Map(entity.ProcessingType),
        Category = entity.Category,
        Department = departmentMapper.Map(entity.Department),
        Comment = entity.Comment,
        Channel = entity.Channel
      };

    /// <inheritdoc />
    public ControlProgramMapper(
      IExtraFieldsService extraFieldsService,
      IMapperBase<ReferenceBookOfControlProgramType, ControlProgramTypeBaseViewModel> programTypeMapper,
      IMapperBase<ReferenceBookOfControlProgramProcessingType, ProcessingTypeBaseViewModel> processingTypeMapper,
      IMapperBase<DORSANEXDepartment, IdNameModel> departmentMapper)
      : base(extraFieldsService)
    {
      this.programTypeMapper = programTypeMapper;
      this.processingTypeMapper = processingTypeMapper;
      this.departmentMapper = departmentMapper;
    }
  }
}
