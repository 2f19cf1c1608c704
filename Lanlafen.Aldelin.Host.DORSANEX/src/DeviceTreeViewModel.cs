/*
 * Builds a display tree from a Device hierarchy, with levels that alternate between class-group
 * nodes and device nodes. The public Device constructor makes a root labelled with the device's
 * class. Its children are the device's Children grouped by Class. Each group becomes a node marked
 * IsNode, which holds one node per device; these are created through the PrivateConstructor chain
 * and then given their own children's groups, so the recursion stops at devices with no children.
 * The class also sets each node's colour, icon and localized label.
 */
using System.Linq;
using Lanlafen.Aldelin.Host.Base;
using FontAwesomeIcon = Lanlafen.DORSANEX.Host.Contracts.FontAwesomeIcon;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Представляет модель дерева объектов.
    /// </summary>
    public class DeviceTreeViewModel : BaseTreeViewModel
    {
        /// <summary>
        /// Only the grouping constructor sets this to true.
        /// </summary>
        public bool IsNode { get; set; }

        public DriverDeviceClass Type { get; set; }

        /// <summary>
        /// Holds the device Identifier; group nodes leave it at 0.
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// General, and any class not listed such as Amplifier, yield an empty string, which
        /// produces the style "color: ;".
        /// </summary>
        private static string GetColorByType(DriverDeviceClass type)
        {
            switch (type)
            {
                case DriverDeviceClass.General: return string.Empty;
                case DriverDeviceClass.CNC: return "Indigo";
                case DriverDeviceClass.PLC: return "OrangeRed";
                case DriverDeviceClass.PMC: return "Red";
                case DriverDeviceClass.Channel: return "Blue";
                case DriverDeviceClass.Spindle: return "SaddleBrown";
                case DriverDeviceClass.Axis: return "Orange";
                case DriverDeviceClass.Servo: return "RoyalBlue";
                case DriverDeviceClass.DataMonitoring: return "ForestGreen";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Only DataMonitoring gets Sliders; every other listed class gets the enum's default
        /// value, and unlisted classes fall through to Gavel.
        /// </summary>
        private static FontAwesomeIcon GetIconByType(DriverDeviceClass type)
        {
            switch (type)
            {
                case DriverDeviceClass.General: return default(FontAwesomeIcon);
                case DriverDeviceClass.CNC: return default(FontAwesomeIcon);
                case DriverDeviceClass.PLC: return default(FontAwesomeIcon);
                case DriverDeviceClass.PMC: return default(FontAwesomeIcon);
                case DriverDeviceClass.Channel: return default(FontAwesomeIcon);
                case DriverDeviceClass.Spindle: return default(FontAwesomeIcon);
                case DriverDeviceClass.Axis: return default(FontAwesomeIcon);
                case DriverDeviceClass.Servo: return default(FontAwesomeIcon);
                case DriverDeviceClass.DataMonitoring: return FontAwesomeIcon.Sliders;
                default: return FontAwesomeIcon.Gavel;
            }
        }

        public DeviceTreeViewModel(Device device)
        {

            var type = device.Class;
            Id = device.Id.ToString();
            // The root shows the plural class label, not the device name.
            Text = GetText(type);
            Type = type;
            IconSrc = GetIconByType(Type).GetFullClass();
            Style = $"color: {GetColorByType(Type)};";
            
            // For example, children of two CNCs and one PLC give two group nodes, CNC holding two
            // device nodes and PLC holding one. GroupBy keeps groups in first-occurrence order.
            Items = device.Children.GroupBy(ced => ced.Class).Select(ed=>new DeviceTreeViewModel(ed)).ToArray();

            Number = device.Identifier;
        }
        /// <summary>
        /// DataMonitoring and any unlisted class fall back to the enum name plus "s", for example
        /// "DataMonitorings".
        /// </summary>
        private static string GetText(DriverDeviceClass type)
        {
            return type switch
            {
                DriverDeviceClass.General => ResourceManager.GetString("generals"),
                DriverDeviceClass.CNC => ResourceManager.GetString("cnCs"),
                DriverDeviceClass.PLC => ResourceManager.GetString("plCs"),
                DriverDeviceClass.PMC => ResourceManager.GetString("pmCs"),
                DriverDeviceClass.Channel => ResourceManager.GetString("channels"),
                DriverDeviceClass.Spindle => ResourceManager.GetString("spindles"),
                DriverDeviceClass.Axis => ResourceManager.GetString("axiss"),
                DriverDeviceClass.Servo => ResourceManager.GetString("servos"),
                DriverDeviceClass.Amplifier => ResourceManager.GetString("amplifiers"),
                _ => type + "s"
            };
        }

        public DeviceTreeViewModel(string identifier, int number, string text, DriverDeviceClass type, DeviceTreeViewModel[] children = null)
        {
            Id = identifier;

            // For example, a blank name with number 3 gives "undefined (" + the deviceNumber
            // resource + " 3)".
            Text = $"{(!string.IsNullOrWhiteSpace(text) ? text : "undefined")} ({ResourceManager.GetString("deviceNumber")} {number})";
            Type = type;

            IconSrc = GetIconByType(Type).GetFullClass();
            Style = $"color: {GetColorByType(Type)};";

            // The default null leaves Items null, while the Device-based constructors always
            // assign an array.
            Items = children;
            Number = number;
        }

        public DeviceTreeViewModel()
        {

        }
        private DeviceTreeViewModel(IGrouping<DriverDeviceClass, Device> ed)
        {
            var type = ed.Key;
            // Concatenates the first device's Id with the class name, for example 42 and CNC give
            // "42CNC", which keeps it distinct from the device node "42". First() cannot throw
            // because GroupBy never yields an empty group.
            Id = ed.First().Id + type.ToString();
            Text = GetText(type);
            Type = type;
            IsNode = true;

            IconSrc = GetIconByType(Type).GetFullClass();
            Style = $"color: {GetColorByType(Type)};";

            Items = ed.Select(device =>
            {
                var privateConstructor = PrivateConstructor(device);
                // The chain passes no children, so Items is replaced here with the grouped
                // children.
                privateConstructor.Items = device.Children.GroupBy(ced => ced.Class).Select(ener => new DeviceTreeViewModel(ener)).ToArray();
                return privateConstructor;
            }).ToArray();
        }

        /// <summary>
        /// Converts a Device to its Id, Identifier, Name and Class, then delegates to the next
        /// overload.
        /// </summary>
        private DeviceTreeViewModel PrivateConstructor(Device device)
        {
            return PrivateConstructor(device.Id, device.Identifier, device.Name, device.Class);
        }

        private DeviceTreeViewModel PrivateConstructor(long identifier, int number, string text, DriverDeviceClass type, DeviceTreeViewModel[] children = null)
        {
            // Turns the long Id into a string and forwards it to the public constructor; none of
            // these helpers reads instance state.
            return PrivateConstructor(identifier.ToString(), number, text, type, children);
        }
        private DeviceTreeViewModel PrivateConstructor(string identifier, int number, string text, DriverDeviceClass type, DeviceTreeViewModel[] children = null)
        {
            return new DeviceTreeViewModel(identifier, number, text, type, children);
        }
    }
}
