using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
    /// <summary>
    /// A flat summary of an XmlDriver for listing. All values are written as attributes.
    /// </summary>
    [XmlRoot("driverInfo")]
    public class XmlDriverInfo
    {
        [XmlAttribute("type")]
        public DorsanexDriverType Type { get; set; }
        [XmlAttribute("identifier")]
        public Guid DriverIdentifier { get; set; }
        [XmlAttribute("name")]
        public string Name { get; set; }
        [XmlAttribute("enabled")]
        public bool Enabled { get; set; }

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlDriverInfo"/> class.
        /// </summary>
        public XmlDriverInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlDriverInfo"/> class from xml driver.
        /// </summary>
        /// <param name="drv">The drv.</param>
        public XmlDriverInfo( XmlDriver drv )
        {
            Type = drv.Type;
            DriverIdentifier = drv.DriverIdentifier;
            Name = drv.Name;
            // The driver's own flag, as the driver factories read and write it. A null drv throws
            // NullReferenceException on the first access.
            Enabled = drv.Enabled;
        }
        #endregion
    }
}
