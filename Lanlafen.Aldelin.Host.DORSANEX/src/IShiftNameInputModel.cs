/*
 * Input model for a shift name that carries a colour, an id and extra fields.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IShiftNameInputModel: IIdContainer, IExtraFieldsModel
	{
		string Name { get; set; }
		string Color { get; set; }
	}
}
