/*
 * Request body carrying only the name for a new registration.
 */
namespace DORSANEX.Messenger.Data;

public class CreateRegistrationRequest
{
	public string Name { get; set; }
}
