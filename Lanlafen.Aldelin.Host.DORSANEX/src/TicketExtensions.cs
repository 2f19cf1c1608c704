/*
 * Declares the static class TicketExtensions, which has no members.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public static class TicketExtensions    
    {
    }
}
