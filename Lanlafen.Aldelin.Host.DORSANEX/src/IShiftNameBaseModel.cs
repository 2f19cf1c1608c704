/*
 * Read model for a named shift that has an id and a colour.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IShiftNameBaseModel : IModelWithId
	{
		string Name { get; set; }
		string Color { get; set; }
	}
}
