/*
 * Holds the permission id string that controllers in this service require through the Demand
 * attribute.
 */
namespace DORSANEX.Messenger.Api;

public static class MessengerPermissions {
    public const string EditSettings = "9F76728B-F590-4F21-A6EA-CA87084BA67A";
}
