/*
 * Projects a GridProfile into a GridProfileBaseModel as an expression tree, copying only Id, Name
 * and Global and leaving out Data and the owner.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.DO.Repository;
    using System;
    using System.Linq.Expressions;

    public class GridProfileBaseMapper : MapperBase<GridProfile, GridProfileBaseModel>
    {
        protected override Expression<Func<GridProfile, GridProfileBaseModel>> MapExpression => entity => new GridProfileBaseModel()
        {
            Id = entity.Id,
            Name = entity.Name,
            Global = entity.Global,
        };
    }
}
