namespace Lanlafen.Aldelin.Host.DORSANEX
{
	using Lanlafen.Orm;
	using Lanlafen.Orm.Weaving;

	public partial class TechnologyOperationInputFieldFromIndicator
	{
	}
}
