/*
 * Extension methods forwarding to AwesomeIconHelper, which return an empty string for icons
 * without class data.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public static class FontAwesomeExtensions
{
    public static string GetClass(this FontAwesomeIcon icon)
        => AwesomeIconHelper.GetClass(icon);
    public static string GetFullClass(this FontAwesomeIcon icon)
        => AwesomeIconHelper.GetFullClass(icon);
}
