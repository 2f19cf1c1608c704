/*
 * Counts lots by outcome, with a subclass adding product code and name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductLineTotalStatisticModel
{
	public long Scheduled { get; set; }

	public long Completed { get; set; }

	public long Empty { get; set; }

	public long Failed { get; set; }

	public long Processing { get; set; }

	/// <summary>
	/// Total is scheduled minus completed, so 10 scheduled and 7 completed give 3; Empty, Failed
	/// and Processing do not enter it.
	/// </summary>
	public long Total => Scheduled - Completed;
}

public class ProductLineTotalStatisticByProductModel : ProductLineTotalStatisticModel
{
	public string Code { get; set; }

	public string Name { get; set; }
}
