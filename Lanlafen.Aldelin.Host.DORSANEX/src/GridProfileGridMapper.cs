/*
 * Projects a GridProfile into a GridProfileGridModel with Id, Name and Global, and adds OwnerSID
 * by following the profile's Owner navigation to its SID.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.DO.Repository;
    using System;
    using System.Linq.Expressions;

    public class GridProfileGridMapper : MapperBase<GridProfile, GridProfileGridModel>
    {
        protected override Expression<Func<GridProfile, GridProfileGridModel>> MapExpression => entity => new GridProfileGridModel()
        {
            Id = entity.Id,
            Name = entity.Name,
            Global = entity.Global,
            OwnerSID = entity.Owner.SID
        };
    }
}
