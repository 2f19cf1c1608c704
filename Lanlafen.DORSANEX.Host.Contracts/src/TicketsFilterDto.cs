/*
 * Filter criteria for ticket lists, with two static properties that build preset instances.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class TicketsFilterDto
{
	public long[] EquipmentIds { get; set; }

	public TicketStageType[] Stages { get; set; }

	public long[]? TicketTypeGroupIds { get; set; }

	public long[]? TicketTypeIds { get; set; }

	public long[]? TicketSourceIds { get; set; }

	public string[] StartDate { get; set; }

	public string[] EndDate { get; set; }

	public string[] AuthorDisplayName { get; set; }

	public string[] ExecutorDisplayName { get; set; }

	public bool UserCanChangeFilter { get; set; }

	public string Name { get; set; }

	/// <summary>
	/// Each read builds a new instance with empty id arrays, while Stages, the date arrays and the
	/// name arrays stay null.
	/// </summary>
	public static TicketsFilterDto AllowAll
		=> new TicketsFilterDto
		   {
			   EquipmentIds = [],
			   TicketTypeGroupIds = [],
			   TicketTypeIds = [],
			   TicketSourceIds = [],
			   UserCanChangeFilter = true
		   };

	/// <summary>
	/// Starts from a fresh AllowAll, so clearing UserCanChangeFilter here never alters another
	/// preset instance.
	/// </summary>
	public static TicketsFilterDto AllowNothing
	{
		get
		{
			var model = AllowAll;
			model.UserCanChangeFilter = false;
			return model;
		}
	}
}
