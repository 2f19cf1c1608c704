using System;
using System.Xml.Serialization;
namespace Lanlafen.DORSANEX.Contracts;

#region Enums

/// <summary>
/// Types of communications with a device.
/// </summary>
public enum CommunicationType : byte
{
    /// <summary>
    /// Ethernet communication type.
    /// </summary>
    Ethernet,

    /// <summary>
    /// Serial port communication type.
    /// </summary>
    Serial
}

/// <summary>
/// Types of event transports
/// </summary>
public enum EventTransportType : byte
{
    /// <summary>
    /// Default value
    /// </summary>
    Undefinded = default,

    /// <summary>
    /// gRPC
    /// </summary>
    GrpcTransport = 3
}
    
/// <summary>
/// How device availability is judged by the state machine; a successful read is the default.
/// </summary>
public enum DeviceAvailabilityByStateMachineType
{
    /// <summary>
    /// Default value, so an unset field means a successful read.
    /// </summary>
    SuccessfulRead = default,
        
    /// <summary>
    /// Availability depends on a value being equal.
    /// </summary>
    Equals,
        
    /// <summary>
    /// Availability depends on a value not being equal.
    /// </summary>
    NotEquals,
}

/// <summary>
/// Types of drivers supported by the DORSANEX server.
/// </summary>
public enum DorsanexDriverType : short
{
    /// <summary>
    /// Driver for HAAS NGC machines.
    /// </summary>
    HaasMnet = 2,

    /// <summary>
    /// Driver for HAAS machines.
    /// </summary>
    HaasSerial = 5,

    /// <summary>
    /// Numeric values are persisted, so existing numbers must not change; gaps are numbers not in
    /// use.
    /// </summary>
    MtConnect = 15,

    /// <summary>
    /// Virtual driver kind.
    /// </summary>
    Virtual = 16,

    /// <summary>
    /// Driver for FANUC machine.
    /// </summary>
    Fanuc = 19,

    /// <summary>
    /// Mitsubishi driver kind.
    /// </summary>
    Mitsubishi = 23,

    /// <summary>
    /// Siemens OPERATE driver kind, separate from SiemensOperateSL7.
    /// </summary>
    SiemensOperateSLD = 25,

    /// <summary>
    /// HAAS next generation driver kind.
    /// </summary>
    HaasNextGeneration = 26,

    /// <summary>
    /// Dornier driver kind.
    /// </summary>
    Dornier = 28,

    /// <summary>
    /// Siemens OPERATE (7.0)
    /// </summary>
    SiemensOperateSL7 = 30,

    /// <summary>
    /// IFM driver
    /// </summary>
    Ifm = 31,

    /// <summary>
    /// Mayer Cie driver
    /// </summary>
    MayerAndCie = 32,

    /// <summary>
    /// Okuma driver based on dock
    /// </summary>
    OkumaDock = 33,

    /// <summary>
    /// Mazak driver based on dock
    /// </summary>
    MazakDock = 34,

    /// <summary>
    /// Citizen M-730 driver
    /// </summary>
    Citizen = 35,

    /// <summary>
    /// Driver for OPC UA machines
    /// </summary>
    OPCUA = 36,

    /// <summary>
    /// Driver for BaltSystem controllers (files in a watched folder)
    /// </summary>
    BaltSystem = 37,

    /// <summary>
    /// Driver for Heidenhain controllers over the NCK interface
    /// </summary>
    HeidenhainNCK = 38,

    /// <summary>
    /// Driver for Heidenhain iTNC controllers
    /// </summary>
    HeidenhainITNC = 39,

    /// <summary>
    /// Driver for Mayak controllers
    /// </summary>
    Mayak = 40,

    /// <summary>
    /// Driver for Mitsubishi machines of the Pro line (shares the Mitsubishi configuration)
    /// </summary>
    MitsubishiPro = 41,

    /// <summary>
    /// Driver that needs an explicit program select after an upload
    /// </summary>
    Asserting = 42
}

/// <summary>
/// Types of snapshot types supported by the server.
/// </summary>
public enum DorsanexSnapshotType : short
{
    /// <summary>
    /// Driver for Haas NGC machines snapshot.
    /// </summary>
    HaasMnet = 2,

    /// <summary>
    /// Driver for Haas serial machines snapshot.
    /// </summary>
    HaasSerial = 3,

    /// <summary>
    /// Driver for SIEMENS OPERATE machines snapshot.
    /// </summary>
    SiemensOperate = 11,

    /// <summary>
    /// Snapshot type numbers are separate from driver type numbers and differ for the same make.
    /// </summary>
    Okuma = 14,

    /// <summary>
    /// Subscription form of the Okuma snapshot.
    /// </summary>
    OkumaSubscription = 16,

    /// <summary>
    /// MTConnect snapshot read by request.
    /// </summary>
    MtConnect = 19,

    /// <summary>
    /// Subscription form of the MTConnect snapshot.
    /// </summary>
    MtConnectSubscription = 20,

    /// <summary>
    /// Virtual snapshot type.
    /// </summary>
    Virtual = 21,
    
    /// <summary>
    /// Fanuc snapshot type.
    /// </summary>
    Fanuc = 24,

    /// <summary>
    /// Subscription form of the advanced Siemens snapshot.
    /// </summary>
    SiemensAdvancedSubscription = 25,

    /// <summary>
    /// Request form of the advanced Siemens snapshot.
    /// </summary>
    SiemensAdvancedRequest = 26,

    /// <summary>
    /// Mitsubishi snapshot type.
    /// </summary>
    Mitsubishi = 28,

    /// <summary>
    /// Mazak snapshot type; its settings may use XmlMazakSnapshotExtension.
    /// </summary>
    Mazak = 29,

    /// <summary>
    /// HAAS next generation snapshot type.
    /// </summary>
    HaasNextGeneration = 30,

    /// <summary>
    /// Dornier snapshot type.
    /// </summary>
    Dornier = 32,

    /// <summary>
    /// IFM snapshot type.
    /// </summary>
    Ifm = 34,

    /// <summary>
    /// Mayer and Cie snapshot type.
    /// </summary>
    MayerAndCie = 35,

    /// <summary>
    /// Siemens parameter request snapshot type.
    /// </summary>
    SiemensParameterRequest = 36,

    /// <summary>
    /// OPC UA subscription snapshot type.
    /// </summary>
    OpcUaSubscription = 37,

    /// <summary>
    /// BaltSystem snapshot
    /// </summary>
    BaltSystem = 38,

    /// <summary>
    /// Heidenhain data snapshot
    /// </summary>
    HeidenhainData = 39,

    /// <summary>
    /// Heidenhain function snapshot
    /// </summary>
    HeidenhainFunction = 40,

    /// <summary>
    /// Mayak snapshot
    /// </summary>
    Mayak = 41,

    /// <summary>
    /// Okuma snapshot read through the Operate components (as SiemensOperate)
    /// </summary>
    OkumaMtconnect = 42
}


/// <summary>
/// Describes type of snapshot item.
/// </summary>
public enum DorsanexSnapshotItemType : short
{
    /// <summary>
    /// Siemens predefined type.
    /// </summary>
    SiemensPredefined,

    /// <summary>
    /// Siemens user defined type.
    /// </summary>
    SiemensUserDefined,

    /// <summary>
    /// The not defined type.
    /// </summary>
    NotDefined
}

/// <summary>
/// Defines the general class of the device supported by some driver.
/// </summary>
public enum DriverDeviceClass
{
    /// <summary>
    /// General.
    /// </summary>
    General,

    /// <summary>
    /// CNC device.
    /// </summary>
    CNC,

    /// <summary>
    /// PLC device.
    /// </summary>
    PLC,

    /// <summary>
    /// PMC device.
    /// </summary>
    PMC,

    /// <summary>
    /// Ex. channel.
    /// </summary>
    Channel = 5,

    /// <summary>
    /// Maybe spindle in term of machine configuration.
    /// </summary>
    Spindle,

    /// <summary>
    /// Maybe axis in term of machine configuration.
    /// </summary>
    Axis,

    /// <summary>
    /// Maybe servo.
    /// </summary>
    Servo,

    /// <summary>
    /// Values go on from Servo without gaps, so inserting an entry would renumber all later ones.
    /// </summary>
    Amplifier,

    /// <summary>
    /// Controlled parameter device class.
    /// </summary>
    ControlledParameter,

    /// <summary>
    /// Vibration controller device class.
    /// </summary>
    VibrationController,

    /// <summary>
    /// Driver supports measuring via Renishaw INCA.
    /// </summary>
    RenishawData,

    /// <summary>
    /// Vibration sensor device class.
    /// </summary>
    VibrationSensor,

    /// <summary>
    /// Magazine holding tools.
    /// </summary>
    Magazine,

    /// <summary>
    /// Single place within a magazine.
    /// </summary>
    MagazinePlace,

    Machine,

    Tool,

    Device,

    Controller,

    Alarm,

    /// <summary>
    /// PCD antenna; a job's channel number names one of them on its equipment.
    /// </summary>
    PCDAntenna,

    /// <summary>
    /// Data monitoring device (the device tree shows it with its own icon and colour).
    /// </summary>
    DataMonitoring
}

/// <summary>
/// Values are single bits so they can be combined; 32 and values from 128 to 512 are not used.
/// </summary>
[Flags]
public enum DriverSupports
{
    /// <summary>
    /// No operation supported.
    /// </summary>
    None = 0,

    /// <summary>
    /// Bit 1.
    /// </summary>
    BrowsePrograms = 1,

    /// <summary>
    /// Bit 2.
    /// </summary>
    SelectProgram = 2,

    /// <summary>
    /// Bit 4.
    /// </summary>
    UploadProgram = 4,

    /// <summary>
    /// Bit 8.
    /// </summary>
    DownloadProgram = 8,

    /// <summary>
    /// Bit 16.
    /// </summary>
    CaptureScreen = 16,

    /// <summary>
    /// Bit 64.
    /// </summary>
    Reconfigure = 64,

    /// <summary>
    /// Bit 1024.
    /// </summary>
    Localization = 1024,

    /// <summary>
    /// 2 + 4 = 6; addition equals bitwise OR here only because the bits do not overlap.
    /// </summary>
    UploadAndActivate = SelectProgram + UploadProgram,

    /// <summary>
    /// 1 + 2 + 4 + 8 + 16 + 64 + 1024 = 1119.
    /// </summary>
    All = BrowsePrograms + SelectProgram + UploadProgram + DownloadProgram + CaptureScreen + Reconfigure + Localization
}

/// <summary>
/// Numbers are separate from DorsanexDriverType; the same make has different values in each.
/// </summary>
public enum EthernetDriverKind : byte
{
    /// <summary>
    /// Default value for an unset kind.
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// HAAS MNET kind.
    /// </summary>
    HaasMnet = 2,

    /// <summary>
    /// Okuma kind.
    /// </summary>
    Okuma = 8,

    /// <summary>
    /// HAAS next generation kind.
    /// </summary>
    HaasNextGeneration = 20,

    /// <summary>
    /// Dornier kind.
    /// </summary>
    Dornier = 22,

    /// <summary>
    /// Mitsubishi kind.
    /// </summary>
    Mitsubishi = 25,

    /// <summary>
    /// IFM kind.
    /// </summary>
    Ifm = 26,

    /// <summary>
    /// Mayer and Cie kind.
    /// </summary>
    MayerAndCie = 27,

    /// <summary>
    /// Citizen kind.
    /// </summary>
    Citizen = 28,

    /// <summary>
    /// OPC UA kind.
    /// </summary>
    OPCUA = 29,
    
    /// <summary>
    /// Highest value, and byte limits values to 255.
    /// </summary>
    HaasSerial = 30
}

/// <summary>
/// Machine state.
/// </summary>
public enum ExtendedMachineStateType
{
    /// <summary>
    /// Undefined state.
    /// </summary>
    Undefined,

    /// <summary>
    /// Machine working.
    /// </summary>
    Production,

    /// <summary>
    /// Emergency stop.
    /// </summary>
    EmergencyStop,

    /// <summary>
    /// Tool adjustment and machine teaching.
    /// </summary>
    Adjustment,

    /// <summary>
    /// CNC switched on and machine ready but not used.
    /// </summary>
    SwitchedOn,

    /// <summary>
    /// Machine switched off.
    /// </summary>
    SwitchedOff,

    /// <summary>
    /// CNC switched on but machine stopped for maintenance or commissioning.
    /// </summary>
    Maintenance,

    /// <summary>
    /// Machine in innovation state.
    /// </summary>
    Innovation
}

/// <summary>
/// Represents Fanuc device generation (numbers).
/// </summary>
public enum FanucCncType
{
    /// <summary>
    /// Represents Series #15. 
    /// </summary>
    Series15,

    /// <summary>
    /// Represents Series #15i. 
    /// </summary>
    Series15i,

    /// <summary>
    /// Represents Series #16. 
    /// </summary>
    Series16,

    /// <summary>
    /// Represents Series #16i. 
    /// </summary>
    Series16i,

    /// <summary>
    /// Represents Series #18. 
    /// </summary>
    Series18,

    /// <summary>
    /// Represents Series #18i. 
    /// </summary>
    Series18i,

    /// <summary>
    /// Represents Series #21. 
    /// </summary>
    Series21,

    /// <summary>
    /// Represents Series #21i. 
    /// </summary>
    Series21i,

    /// <summary>
    /// Represents Series #30i. 
    /// </summary>
    Series30i,

    /// <summary>
    /// Represents Series #31i. 
    /// </summary>
    Series31i,

    /// <summary>
    /// Represents Series #32i. 
    /// </summary>
    Series32i,

    /// <summary>
    /// Represents Series #35i. 
    /// </summary>
    Series35i,

    /// <summary>
    /// Represents Series #0i. 
    /// </summary>
    Series0i,

    /// <summary>
    /// Represents Power Mate iD. 
    /// </summary>
    PowerMateiD,

    /// <summary>
    /// Represents Power Mate iH. 
    /// </summary>
    PowerMateiH,

    /// <summary>
    /// Represents Power Motion i. 
    /// </summary>
    PowerMotionI
}

/// <summary>
/// Represents the model of FANUC CNC.
/// </summary>
public enum FanucModel
{
    /// <summary>
    /// No model information obtained from CNC.
    /// </summary>
    NoModelInformation,

    /// <summary>
    /// Type A. 
    /// </summary>
    A,

    /// <summary>
    /// Type B. 
    /// </summary>
    B,

    /// <summary>
    /// Type C. 
    /// </summary>
    C,

    /// <summary>
    /// Type D. 
    /// </summary>
    D,

    /// <summary>
    /// Type F. 
    /// </summary>
    F = 6
}

/// <summary>
/// Represents the types of CNC device (M / T).
/// </summary>
public enum FanucMtType
{
    /// <summary>
    /// Represents Machining center
    /// </summary>
    M,

    /// <summary>
    /// Represents Turning center
    /// </summary>
    T,

    /// <summary>
    /// Represents Double column machining center
    /// </summary>
    MM,

    /// <summary>
    /// Represents Double turret lathe
    /// </summary>
    TT,

    /// <summary>
    /// Represents Machining/turning center
    /// </summary>
    MT,

    /// <summary>
    /// Represents Processing machine.
    /// </summary>
    P,

    /// <summary>
    /// Represents Press machine.
    /// </summary>
    L,

    /// <summary>
    /// Represents Wire cut electrical discharge machine.
    /// </summary>
    W,

    /// <summary>
    /// Not set.
    /// </summary>
    None
}

/// <summary>
/// Represents available file formats iow possible program types.
/// </summary>
public enum FileFormat
{
    /// <summary>
    /// Dummy enum element
    /// </summary>
    PlainText,

    /// <summary>
    /// A ANSII IS0646 based plain text format in UTF8 encoding.
    /// Any character outside ANSII should be encoded using BEL-ESC-... sequence.
    /// </summary>
    PlainTextUTF8,

    /// <summary>
    /// The program text file content in ASCII encoding.
    /// </summary>
    PlainTextAscii,

    /// <summary>
    /// The program text file content in Cp1251 encoding.
    /// </summary>
    PlainTextCp1251,

    /// <summary>
    /// The program text file content in Cp866 encoding.
    /// </summary>
    PlainTextCp866,

    /// <summary>
    /// The program text file content in Koi8r encoding.
    /// </summary>
    PlainTextKoi8r,

    /// <summary>
    /// The program text file content in Mazatrol Wizard file format.
    /// </summary>
    Mazatrol,

    /// <summary>
    /// The program text file content in UTF16 encoding.
    /// </summary>
    PlainTextUTF16,

    /// <summary>
    /// The program text file content in UTF32 encoding.
    /// </summary>
    PlainTextUTF32,

    /// <summary>
    /// A Dornier XML file format.
    /// </summary>
    DornierXml
}
    
#endregion
