/*
 * Holds an instance's name, id and secret, and every property may be null.
 */
namespace DORSANEX.Messenger.Common;

public class DORSANEXInstanceModel
{
    public string? Name { get; set; }

    public string? InstanceId { get; set; }

    public string? InstanceSecret { get; set; }
}
