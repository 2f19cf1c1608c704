/*
 * A named filter holding id lists of equipment, ticket groups, ticket sources and ticket types.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class TicketFilterModel
{
	public long Id { get; set; }

	public string Name { get; set; }

	public IEnumerable<long> Equipment { get; set; }

	public IEnumerable<long> TicketGroups { get; set; }

	public IEnumerable<long> TicketSources { get; set; }

	public IEnumerable<long> TicketTypes { get; set; }
}
