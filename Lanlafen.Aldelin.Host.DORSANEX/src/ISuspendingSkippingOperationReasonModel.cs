/*
 * Read model of a suspend or skip reason with a code, a name, a colour, an extra-time flag and a
 * sort order.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ISuspendingSkippingOperationReasonModel : IModelWithId
	{
		string Code { get; set; }
		string Name { get; set; }
		string Color { get; set; }
		bool IsAdditionalTime { get; set; }
		int SortOrder { get; set; }
	}
}
