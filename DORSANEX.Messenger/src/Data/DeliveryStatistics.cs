/*
 * Counts of messages in each delivery state: queued, delivered and failed.
 */
namespace DORSANEX.Messenger.Data;

public class DeliveryStatistics
{
	public required int Queued { get; init; }
	public required int Delivered { get; init; }
	public required int Error { get; init; }
}
