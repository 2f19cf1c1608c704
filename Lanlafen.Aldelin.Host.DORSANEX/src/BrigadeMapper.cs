/*
 * Maps brigade entities to any brigade DTO type. MapperWithExtraFields handles extra fields under
 * the Brigade owner type, and users go through an injected user mapper.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class BrigadeMapper<TDto> : MapperWithExtraFields<ReferenceBookOfBrigade, TDto>
    where TDto: class, IBrigadeModel, IExtraFieldsModel, new()
  {
    /// <summary>
    /// Used inside the MapExpression tree, so its Map and MapQuery appear there as calls in the
    /// tree rather than running when the property is read.
    /// </summary>
    private readonly IMapperBase<DorsanexUser, DorsanexUserModel> userMapper;

    /// <inheritdoc />
    protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.Brigade;

    /// <inheritdoc />
    protected override Expression<System.Func<ReferenceBookOfBrigade, TDto>> MapExpression =>
      entity => new TDto
      {
        Id = entity.Id,
        Name = entity.Name,
        Brigadier = userMapper.Map(entity.Brigadier),
        Employees = userMapper.MapQuery(entity.Employees)
      };

    /// <inheritdoc />
    public BrigadeMapper(IExtraFieldsService extraFieldsService, IMapperBase<DorsanexUser, DorsanexUserModel> userMapper)
      : base(extraFieldsService)
    {
      this.userMapper = userMapper;
    }
  }
}
