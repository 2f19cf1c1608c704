using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Numeric values are stored in configuration, so existing numbers must not change. Members
  /// ending in _NCK use the NCK interface.
  /// </summary>
  [Serializable]
  [DataContract]
  public enum HeidenhainCncType : ushort
  {
    // not set
    [EnumMember]
    Unknown = 0,
    // HEIDENHAIN TNC 310/320/410/426/430/530/auf
    [EnumMember]
    ITNC = 1,
    // HEIDENHAIN TNC 640/530/2500 with Conversational+Nanotechnology 81760-xx (before 01. 07. 2010, version 280 404-01)
    [EnumMember]
    MILLPLUS = 2,
    // HEIDENHAIN TNC 640/530/2500 with Conversational+Smart.NC 81760-xx (NC version 280 554-02)
    [EnumMember]
    MILLPLUSIT = 3,
    // TURN plus EXE SW-Version: 280 554-08 / Nanotechnology, 280 404-07 / Klartext mit Nano
    [EnumMember]
    TURNPLUS = 4,

    // the same as 3 but NCK interface
    [EnumMember]
    MILLPLUSIT_NCK = 5,

    // MANUAL plus 4110/620/630/640/430/530 XP SM1-00/280 554-08 Cycles-no./Option 74 / Cycles-no. MP7
    [EnumMember]
    MANUALPLUS_NCK = 6,
    [EnumMember]
    // ATEK M430, M630 280 554-xx (Option 49) / Klartext with Smart.NC
    ATEKM_NCK = 7,
    [EnumMember]
    // TNC320 MP74.4_(P#)_J
    TNC320_NCK = 8,
    /// <summary>
    /// Grinding controller using the NCK interface.
    /// </summary>
    [EnumMember]
    GRINDPLUS_NCK = 9,
    [EnumMember]
    // TNC6xx
    TNC6xx_NCK = 10,
    /// <summary>
    /// Controller using the NCK interface.
    /// </summary>
    [EnumMember]
    AR6000_NCK = 11,
    [EnumMember]
    // by documentation unknown, but by betta experience NCK is used (yet 'v3.12 SP1 CNCPILOT_XXX')
    CNCPILOT6xx_NCK = 12,
    [EnumMember]
    //TNC128_XXX
    TNC128_NCK = 13,
    [EnumMember]
    // GrindPlus 640
    GRINDPLUS640_NCK = 14,
  }
  
  /// <summary>
  /// Extra attributes of the heidenhain XML configuration block.
  /// </summary>
  [XmlType("heidenhain")]
  public class XmlHeidenhainDriverExtention
  {
    #region type members

    /// <summary>
    /// Read by member name, so renaming a member breaks existing files; Unknown when absent.
    /// </summary>
    [XmlAttribute("cncType")]
    public HeidenhainCncType CncType { get; set; }

    /// <summary>
    /// Port number of the RPC interface; 0 when the attribute is absent.
    /// </summary>
    [XmlAttribute("rpcPort")]
    public ushort RpcPort { get; set; }

    [XmlAttribute("masterPassword")]
    public string MasterPassword { get; set; }

    [XmlAttribute("plcPassword")]
    public string PlcPassword { get; set; }

    [XmlAttribute("defaultProgramsFolder")]
    public string DefaultProgramsFolder { get; set; }

    /// <summary>
    /// Written as a passwords element containing one password element per entry.
    /// </summary>
    [XmlArray("passwords")]
    [XmlArrayItem(typeof(XmlHeidenhainPassword), ElementName = "password")]
    public XmlHeidenhainPassword[] Passwords { get; set; }

    /// <summary>
    /// Written as a snapshotLocations element containing one snapshotLocation element per entry.
    /// </summary>
    [XmlArray("snapshotLocations")]
    [XmlArrayItem(typeof(XmlHeidenhainSnapshotLocation), ElementName = "snapshotLocation")]
    public XmlHeidenhainSnapshotLocation[] SnapshotLocations { get; set; }

    #endregion

  }

  /// <summary>
  /// One password for one access mode.
  /// </summary>
  [XmlType("password")]
  public class XmlHeidenhainPassword
  {
    [XmlAttribute("accessMode")]
    public string AccessMode { get; set; }

    [XmlAttribute("password")]
    public string Password { get; set; }
  }
}
