using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    /// <summary>
    /// Maps a location of a tool in a machine magazine. Tool and action must always be set.
    /// </summary>
    public class MagazineToolLocationMapper : MapperBase<MagazineToolLocation, Dto.MagazineToolLocation>
    {
        protected override Expression<Func<MagazineToolLocation, Dto.MagazineToolLocation>> MapExpression => entity =>
            new Dto.MagazineToolLocation
            {
                Id = entity.Id,
                ToolId = entity.Tool.Id,
                ActionId = entity.Action.Id,
                End = entity.End,
                Start = entity.Start,
                EquipmentId = entity.EquipmentId,
                MagazineNumber = entity.MagazineNumber,
                MagazinePlaceNumber = entity.MagazinePlaceNumber
            };
    }
}
