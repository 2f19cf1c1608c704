namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    ///   Represents a strongly typed resource class, that is used for looking up localized strings, etc.
    /// </summary>
    public class WebNotificationResources {
        
        public const string Error = "Error";

        public const string Canceled = "Canceled";

        public const string Complete = "Complete";

        public const string InQueue = "InQueue";

        public const string New = "New";

        public const string Str_Task_Not_Found_In_Queue = "Str_Task_Not_Found_In_Queue";

        public const string MenuGroup_WebNotifications = "MenuGroup_WebNotifications";

        public const string Str_NameMustBeUnique = "Str_NameMustBeUnique";

        public const string Running = "Running";

        public const string WebNotificationSettings = "WebNotificationSettings";

        public const string Str_Task_Not_Found = "Str_Task_Not_Found";

        public const string MyNotifications = "MyNotifications";

        public const string WebNotifications = "WebNotifications";
        
        public WebNotificationResources() {
        }
    }
}
