using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// An entity whose field changes and collection changes are written to its history (HistoryItem.Owner).
	/// </summary>
	[EntityInterface]
	public interface IHistoryOwner : IDPADomainObject
	{
	}
}
