namespace Lanlafen.Aldelin.Host.DORSANEX
{
	using Lanlafen.DORSANEX.Host.Contracts;
	using Lanlafen.Orm.Weaving;

	public partial class TextTechnologyOperation : TechnologyOperation
	{
	}
}
