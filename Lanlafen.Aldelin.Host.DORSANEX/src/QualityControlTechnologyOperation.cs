// ReSharper disable once CheckNamespace
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	using Lanlafen.Orm.Weaving;

	public partial class QualityControlTechnologyOperation : TechnologyOperation
	{
	}
}
