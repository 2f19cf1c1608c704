/*
 * Builds a ticket group from a DTO, setting Icon and Index directly and the name through the
 * localization helper. Only on update does it copy Icon, Index and Name onto the existing entity.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TicketGroupFactory(IDatabaseContext dbContext)
    : EntityFactoryBase<TicketGroup, TicketGroupDto>(dbContext)
{
    protected override TicketGroup ConstructEntity(TicketGroupDto dto)
    {
        var entity = new TicketGroup {
            Icon = dto.Icon,
            Index = dto.Index,
        };

        LocalizationManager.ExecuteForSupportedLanguages(() => {
            entity.Name = dto.Name;
        });

        return entity;
    }

    protected override void InternalUpdate(TicketGroup entity, TicketGroupDto dto, bool isCreation)
    {
        if (!isCreation) {
            entity.Icon = dto.Icon;
            entity.Index = dto.Index;
            entity.Name = dto.Name;
        }
    }
}
