/*
 * Delivery states; Error is negative, Unknown is the zero default.
 */
namespace DORSANEX.Messenger.Client.Models;

public enum DeliveryStatus
{
	Error		= -1,
	Unknown		= 0,
	Delivered	= 1,
	Queued		= 2
}
