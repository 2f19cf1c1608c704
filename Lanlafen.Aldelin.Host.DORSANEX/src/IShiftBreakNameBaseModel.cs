/*
 * Read model for a named shift break that has an id and a colour.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IShiftBreakNameBaseModel : IModelWithId
	{
		string Name { get; set; }
		string Color { get; set; }
	}
}
