/*
 * Projects a GridProfile into the full GridProfileModel, copying Id, Name, Global and the stored
 * Data, but not the grid key or the owner.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.DO.Repository;
    using System;
    using System.Linq.Expressions;

    public class GridProfileMapper : MapperBase<GridProfile, GridProfileModel>
    {
        protected override Expression<Func<GridProfile, GridProfileModel>> MapExpression => entity => new GridProfileModel()
        {
            Id = entity.Id,
            Name = entity.Name,
            Global = entity.Global,
            Data = entity.Data,
        };
    }
}
