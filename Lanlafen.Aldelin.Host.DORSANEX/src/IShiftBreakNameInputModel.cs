/*
 * Input model for a shift break name that carries an id and extra fields.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IShiftBreakNameInputModel : IIdContainer, IExtraFieldsModel
	{
		string Name { get; set; }
		string Color { get; set; }
	}
}
