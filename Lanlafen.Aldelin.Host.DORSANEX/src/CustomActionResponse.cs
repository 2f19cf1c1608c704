/*
 * The result handed back to a requester, pairing the request id with optional data.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class CustomActionResponse
{
	public Guid RequestId { get; set; }

	public object Data { get; set; }
}
