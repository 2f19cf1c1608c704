/*
 * Holds one Host string, whose null! initialiser leaves it null until assigned.
 */
namespace DORSANEX.Core.Gateway;
public class GatewayOptions
{
    public string Host { get; set; } = null!;
}
