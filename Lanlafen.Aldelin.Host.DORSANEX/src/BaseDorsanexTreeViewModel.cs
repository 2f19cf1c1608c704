/*
 * Gives every node of the system tree a fixed type, server name and server id, and derives its
 * icon and text color from that type once, at construction. The constructor fills the inherited Id
 * and Text, then looks the type up in two switch tables. Subclass constructors run after it and
 * may overwrite Style or IconSrc to mark invalid, disabled or hidden items.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Базовый элемент дерева системы
    /// </summary>
    public class BaseDorsanexTreeViewModel : BaseTreeViewModel
    {
        /// <summary>
        /// Subclasses replace the type color with this one for items reported invalid.
        /// </summary>
        public const string ColorInvalid = "Red";

        /// <summary>
        /// Subclasses use this color for disabled or inactive items.
        /// </summary>
        public const string ColorDisabled = "GRAY";

        /// <summary>
        /// Тип
        /// </summary>
        public Types Type { get; }
		
		/// <summary>
        /// Имя сервера
        /// </summary>
        public string ServerName { get; }

        /// <summary>
        /// Id сервера
        /// </summary>
        public long ServerId { get; }
        
        public BaseDorsanexTreeViewModel(string id, string text, Types type, string serverName, long serverId)
        {
            Id = id;
            Text = text;
            Type = type;
            ServerName = serverName;
            ServerId = serverId;
            // Both lookups read the Type property assigned just above, so Type must be set before
            // these two lines.
            IconSrc = GetIconByType(Type).GetFullClass();
            // For example, a Server node gets the style text "color: Indigo;".
            Style = $"color: {GetColorByType(Type)};";
        }

        /// <summary>
        /// Singular and plural types, such as Snapshot and Snapshots, share a color. Undefinded and
        /// any unlisted value give an empty color.
        /// </summary>
        private static string GetColorByType(Types type) =>
            type switch
            {
                Types.Undefinded => string.Empty,
                Types.Server or Types.Host => "Indigo",
                Types.Driver or Types.Drivers => "RoyalBlue",
                Types.Snapshot or Types.Snapshots => "ForestGreen",
                Types.SnapshotData or Types.DriverStateData => "IndianRed",
                Types.DriverState or Types.DriverStates => "LimeGreen",
                Types.Trigger or Types.StateTriggers => "DarkOrange",
                Types.Provider => "DodgerBlue",
                Types.ServerTransports or Types.ServerTransport => "DarkOrange",
                Types.License => "GoldenRod",
                Types.Loading => "Gray",
                Types.ExternalInterface or Types.ExternalInterfaces => "Turquoise",
                _ => string.Empty,
            };
        
        /// <summary>
        /// Host and Server share a color but get different icons here. Undefinded and any unlisted
        /// value give the None icon.
        /// </summary>
        private static FontAwesomeIcon GetIconByType(Types type) =>
            type switch
            {
                Types.Undefinded => FontAwesomeIcon.None,
                Types.Host => FontAwesomeIcon.Network,
                Types.Server => FontAwesomeIcon.Server,
                Types.Driver or Types.Drivers => FontAwesomeIcon.Blank,
                Types.Snapshot or Types.Snapshots => FontAwesomeIcon.Camera,
                Types.SnapshotData or Types.DriverStateData => FontAwesomeIcon.File,
                Types.DriverState or Types.DriverStates => FontAwesomeIcon.Algorithm,
                Types.Trigger or Types.StateTriggers => FontAwesomeIcon.SwatchBook,
                Types.Provider => FontAwesomeIcon.Download,
                Types.ServerTransports or Types.ServerTransport => FontAwesomeIcon.CloudDownload,
                Types.License => FontAwesomeIcon.Certificate,
                Types.Loading => FontAwesomeIcon.SpinnerCirlceDotted,
                Types.ExternalInterface or Types.ExternalInterfaces => FontAwesomeIcon.Flowchart,
                _ => FontAwesomeIcon.None,
            };
    }
}
