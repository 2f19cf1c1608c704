/*
 * Builds and updates ticket filters from a DTO, turning each id list into loaded entities in the
 * matching collection: work center ids go to Equipment, and group, source and type ids go to their
 * own collections. Creation fills everything in ConstructEntity, while an update replaces the name
 * and all four collections.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TicketFilterFactory(IDatabaseContext dbContext)
    : EntityFactoryBase<TicketFilter, TicketFilterDto>(dbContext)
{
    protected override TicketFilter ConstructEntity(TicketFilterDto dto)
    {
        var ticketFilter = new TicketFilter();
        // The name assignment is passed to ExecuteForSupportedLanguages rather than set once
        // directly.
        LocalizationManager.ExecuteForSupportedLanguages(() => ticketFilter.Name = dto.Name);

        // Each id is loaded with Single, so every id in the DTO is expected to exist.
        foreach (var equipmentId in dto.WorkCenterIds)
            ticketFilter.Equipment.Add(Session.Query.Single<Equipment>(equipmentId));

        foreach (var ticketGroupId in dto.TicketGroupIds)
            ticketFilter.TicketGroups.Add(Session.Query.Single<TicketGroup>(ticketGroupId));

        foreach (var ticketSourceId in dto.TicketSourceIds)
            ticketFilter.TicketSources.Add(Session.Query.Single<TicketSource>(ticketSourceId));

        foreach (var ticketTypeId in dto.TicketTypeIds)
            ticketFilter.TicketTypes.Add(Session.Query.Single<TicketType>(ticketTypeId));

        return ticketFilter;
    }

    protected override void InternalUpdate(TicketFilter entity, TicketFilterDto dto, bool isCreation)
    {
        // This is skipped on creation because ConstructEntity has already set every field. On
        // update, the collections are cleared and refilled, so ids missing from the DTO are
        // dropped rather than kept.
        if (!isCreation) {
            entity.Name = dto.Name;
            entity.Equipment.Clear();
            entity.TicketGroups.Clear();
            entity.TicketSources.Clear();
            entity.TicketTypes.Clear();

            foreach (var equipmentId in dto.WorkCenterIds)
                entity.Equipment.Add(Session.Query.Single<Equipment>(equipmentId));

            foreach (var ticketGroupId in dto.TicketGroupIds)
                entity.TicketGroups.Add(Session.Query.Single<TicketGroup>(ticketGroupId));

            foreach (var ticketSourceId in dto.TicketSourceIds)
                entity.TicketSources.Add(Session.Query.Single<TicketSource>(ticketSourceId));

            foreach (var ticketTypeId in dto.TicketTypeIds)
                entity.TicketTypes.Add(Session.Query.Single<TicketType>(ticketTypeId));
        }
    }
}
