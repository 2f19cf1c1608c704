/*
 * Maps structure profile templates to read DTOs, delegating the author, work centres and
 * departments to three injected mappers; the extra-fields base handles the StructureProfile owner
 * type.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StructureProfileMapper<TDto> : MapperWithExtraFields<StructureSelectorTemplate, TDto>
    where TDto : class, IStructureProfileReadModel, IExtraFieldsModel, new()
{
    /// <summary>
    /// Each mapper converts one linked entity type, and its target type sets the shape of the
    /// matching DTO property.
    /// </summary>
    private readonly IMapperBase<DorsanexUser, DorsanexUserModel> userMapper;
    private readonly IMapperBase<Equipment, EquipmentWithPath> workCenterMapper;
    private readonly IMapperBase<DORSANEXDepartment, IdNameModel> departmentMapper;

    protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.StructureProfile;

    protected override Expression<Func<StructureSelectorTemplate, TDto>> MapExpression => entity =>
        new TDto
        {
            Id = entity.Id,
            Name = entity.Name,
            Author = userMapper.Map(entity.Author),
            IsSystem = entity.IsSystem,
            WorkCenters = workCenterMapper.MapQuery(entity.Equipments.ToArray().AsQueryable()),
            Departments = departmentMapper.MapQuery(entity.Departments)
        };

    public StructureProfileMapper(IExtraFieldsService extraFieldsService, IMapperBase<DorsanexUser, DorsanexUserModel> userMapper,
        IMapperBase<Equipment, EquipmentWithPath> workCenterMapper,
        IMapperBase<DORSANEXDepartment, IdNameModel> departmentMapper) : base(extraFieldsService)
    {
        this.userMapper = userMapper;
        this.workCenterMapper = workCenterMapper;
        this.departmentMapper = departmentMapper;
    }
}
