/*
 * Fills TicketSource entities from TicketSourceXml and links each one to a TicketGroup found by
 * name. It also extends the base Update so that a renamed source cannot take a name already used
 * in its target group.
 */
using System;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TicketSourceXmlFactory : BaseObjectXmlFactory<
        TicketSource,
        TicketSourceXml,
        XmlTaskResultTicketSource>
    {
        protected override string GetName(TicketSourceXml xml) => xml.Name;

        protected override void InnerFill(TicketSource destination, TicketSourceXml source)
        {
            destination.Name = source.Name;

            InitializationHelper.SetLanguageValuesToEntity(destination, nameof(destination.Name),
                new LanguageValuesModel(source.Name));

            destination.TicketGroup = GetOrThrow<TicketGroup>(source.Group);
        }

        public override XmlTaskResultTicketSource Update(string name, TicketSourceXml source)
        {
            var ticketSource = GetOrThrow<TicketSource>(name);

            // Only renames are checked, and only within the XML's group, so the same name in
            // another group is allowed. For example, renaming 'A' to 'B' in group 'G' throws when
            // 'G' already has a source named 'B'.
            if (name != source.Name)
            {
                var sourceGroup = GetOrThrow<TicketGroup>(source.Group);
                if (GetFirstOrDefault<TicketSource>(source.Name, ts => ts.TicketGroup == sourceGroup) is not null)
                    throw new InvalidOperationException($"Object of type '{typeof(TicketSource).Name}' with name '{source.Name}' already exists in this group");
            }
            
            // After the rename check passes, the base Update does the lookup and fill itself.
            return base.Update(name, source);
        }

        public TicketSourceXmlFactory(IXmlTaskMapper mapper, IExtraFieldsService extraFieldsService) : base(mapper,
            extraFieldsService)
        {
        }
    }
}
