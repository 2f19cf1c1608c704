/*
 * Deserialized send response carrying the delivery results returned by the service.
 */
namespace DORSANEX.Messenger.Client.Models;

public class SendMessageResult
{
	public DeliveryResult[]		DeliveryResults { get; set; }
}
