/*
 * Builds the ticket catalogue as a three-level tree in which groups own sources and sources own
 * types, each created from nested predefined models. Seeding happens only when no ticket group
 * exists. Before seeding, any remaining tickets, messages, stage records and catalogue rows are
 * removed and saved, so the new tree starts from an empty set.
 */
using System.Linq;
using DORSANEX.Core.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("TicketsInitializer")]
public class TicketsInitializer : IDataInitializer
{
    private void RemoveEntities()
    {
        foreach (var ticket in Query.All<Ticket>())
        {
            // The ticket's current stage record reference is cleared before its stage records are
            // removed, so no ticket still points at a removed record.
            ticket.SetProperty(nameof(ticket.CurrentStageRecord), (TicketStageRecord) null);
            Session.Current.Remove(ticket.StageRecords);
        }
        // Dependent rows go first: messages and stage records, then tickets, then types, sources
        // and groups, then group localizations, with one SaveChanges at the end.
        Session.Current.Remove(Query.All<TicketMessage>());
        Session.Current.Remove(Query.All<TicketStageRecord>());
        Session.Current.Remove(Query.All<Ticket>());
        Session.Current.Remove(Query.All<TicketType>());
        Session.Current.Remove(Query.All<TicketSource>());
        Session.Current.Remove(Query.All<TicketGroup>());
        Session.Current.Remove(Query.All<TicketGroupLocalization>());
        Session.Current.SaveChanges();
    }

    private void CreateTicketType(TicketSource source, TicketTypeModel model)
    {
        new TicketType(source) { Index = model.Index }.SetLocalizableField(x => x.Name, model.Name);
    }

    private void CreateTicketSource(TicketGroup @group, TicketSourceModel model)
    {
        var source = new TicketSource(@group).SetLocalizableField(x => x.Name, model.Name);
        foreach (var ticketType in model.Types)
            CreateTicketType(source, ticketType);
    }

    private void CreateTicketGroup(TicketGroupModel model)
    {
        var group = new TicketGroup(model.Icon, model.Index).SetLocalizableField(x => x.Name, model.Name);
        foreach (var ticketSource in model.Sources)
            CreateTicketSource(group, ticketSource);
    }

    private void InitializeData()
    {
        foreach (var ticketGroup in PredefinedTicketTypes.PredefinedModels)
            CreateTicketGroup(ticketGroup);
    }


    public void OnInitialize()
    {
        if (Query.All<TicketGroup>().Any())
            return;

        RemoveEntities();
        InitializeData();
    }

    public void OnStart()
    {
    }
}
