/*
 * Names the multipart form field that carries the serialized message JSON.
 */
namespace DORSANEX.Messenger.Client;

public static class Constants
{
	public static string ModelFieldName = "message";
}
