/*
 * Projects a product reference-book entity into its base view model as an expression. The product
 * type, department and measure unit are handed to three injected mappers, and the Active flag is
 * derived from the entity's versions. The constructor must store the mappers first, because the
 * expression reads those fields whenever it is evaluated.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ProductMapperBase : MapperBase<ReferenceBookOfProducts, ProductBaseViewModel>
  {
    private readonly IMapperBase<ReferenceBookOfProductType, ProductTypeBaseViewModel> typeMapper;
    private readonly IMapperBase<DORSANEXDepartment, IdNameModel> departmentMapper;
    private readonly IMapperBase<MeasureUnit, MeasureUnitViewModel> measureUnitMapper;

    /// <summary>
    /// Active is true when any version has status Active. A product with no versions, or none
    /// Active, maps to Active false.
    /// </summary>
    protected override Expression<Func<ReferenceBookOfProducts, ProductBaseViewModel>> MapExpression =>
      entity => new ProductBaseViewModel
      {
        Id = entity.Id,
        Name = entity.Name,
        Code = entity.Code,
        Category = entity.Category,
        Comment = entity.Comment,
        Type = typeMapper.Map(entity.Type),
        Department = departmentMapper.Map(entity.Department),
        MeasureUnit = measureUnitMapper.Map(entity.MeasureUnit),
        Active = entity.Versions.Any(version => version.VersionStatus == Status.Active)
      };

    public ProductMapperBase(IMapperBase<ReferenceBookOfProductType, ProductTypeBaseViewModel> typeMapper, IMapperBase<DORSANEXDepartment, IdNameModel> departmentMapper, IMapperBase<MeasureUnit, MeasureUnitViewModel> measureUnitMapper)
    {
      this.typeMapper = typeMapper;
      this.departmentMapper = departmentMapper;
      this.measureUnitMapper = measureUnitMapper;
    }
  }
}
