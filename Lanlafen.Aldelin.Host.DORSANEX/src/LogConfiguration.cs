/*
 * Builds an XML-serializable copy of a driver's event-storage settings and indicators. The
 * constructor that takes an ISettingEventStorageBase projects each storage and indicator into its
 * Xml wrapper, and each storage wrapper in turn copies its nested value storages, giving a
 * three-level tree under one root element. Each class also has an empty constructor so
 * XmlSerializer can rebuild the tree when reading.
 */
using System.Linq;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("root", Namespace = "http://x-tensive.com/dorsanex/driver-config")]
    public class XmlLogConfiguration
    {
        [XmlArray("eventStorages")]
        [XmlArrayItem(typeof(XmlSettingEventStorage), ElementName = "eventStorage")]
        public XmlSettingEventStorage[] SettingEventStorages { get; set; }

        [XmlArray("indicators")]
        [XmlArrayItem(typeof(XmlIndicator), ElementName = "indicator")]
        public XmlIndicator[] Indicators { get; set; }

        /// <summary>
        /// Инициализирует экземпляр <see cref="XmlLogConfiguration"/> класса.
        /// </summary>
        public XmlLogConfiguration(ISettingEventStorageBase equipment, ServerManager serverManager)
        {
            // The arrays are filled once, here, so the serialized content is a snapshot of the
            // collections at construction time.
            SettingEventStorages = equipment.SettingEventStorages.Select(settingEventStorage => new XmlSettingEventStorage(settingEventStorage)).ToArray();
            Indicators = equipment.Indicators.Select(indicator => new XmlIndicator(indicator)).ToArray();
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while
        /// deserializing; the arrays stay null until the reader fills them.
        /// </summary>
        public XmlLogConfiguration()
        {
        }
    }

    [XmlRoot("eventStorage")]
    public class XmlSettingEventStorage
    {
        /// <summary>
        /// The XML attribute is "eventIdentifier" while the property is DriverStateIdentifier, so
        /// renaming the property is harmless but renaming the attribute makes files written earlier
        /// unreadable.
        /// </summary>
        [XmlAttribute("eventIdentifier")]
        public Guid DriverStateIdentifier { get; set; }

        [XmlAttribute("entityName")]
        public string EntityName { get; set; }

        [XmlAttribute("isActive")]
        public bool IsActive { get; set; }

        [XmlArray("settingsValueStorages")]
        [XmlArrayItem(typeof(XmlSettingsValueStorage), ElementName = "settingsValueStorage")]
        public XmlSettingsValueStorage[] SettingsValueStorages { get; set; }

        /// <summary>
        /// Инициализирует экземпляр <see cref="XmlSettingEventStorage"/> класса.
        /// </summary>
        public XmlSettingEventStorage(SettingEventStorage settingEventStorage)
        {
            DriverStateIdentifier = settingEventStorage.DriverStateIdentifier;
            EntityName = settingEventStorage.EntityName;
            IsActive = settingEventStorage.IsActive;
            // Each value storage becomes its own element under settingsValueStorages inside this
            // eventStorage element.
            SettingsValueStorages = settingEventStorage.SettingsValueStorages.Select(settingsValueStorage => new XmlSettingsValueStorage(settingsValueStorage)).ToArray();
        }

        public XmlSettingEventStorage()
        {
        }
    }

    [XmlRoot("settingsValueStorage")]
    public class XmlSettingsValueStorage
    {
        [XmlAttribute("valueName")]
        public string ValueName { get; set; }

        [XmlAttribute("entityFieldName")]
        public string EntityFieldName { get; set; }

        /// <summary>
        /// Инициализирует экземпляр <see cref="XmlSettingsValueStorage"/> класса.
        /// </summary>
        public XmlSettingsValueStorage(SettingsValueStorage settingsValueStorage)
        {
            ValueName = settingsValueStorage.ValueName;
            EntityFieldName = settingsValueStorage.EntityFieldName;
        }

        public XmlSettingsValueStorage()
        {
        }
    }
}
