/*
 * Describes one journal for navigation: its system name, display name, target URL and whether it
 * shows raw events.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class JournalsModel
    {
        public string SystemName { get; set; }
        public string Name { get; set; }
        public string NavigateUrl { get; set; }
        public bool IsRawEvent { get; set; }

        /// <summary>
        /// The routeUrl argument is stored as NavigateUrl; all four properties stay writable after
        /// construction.
        /// </summary>
        public JournalsModel(string systemName, string name, string routeUrl, bool isRawEvent)
        {
            SystemName = systemName;
            Name = name;
            NavigateUrl = routeUrl;
            IsRawEvent = isRawEvent;
        }
    }
}
