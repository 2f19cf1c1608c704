/*
 * Enumerations used by the gRPC contract. Every member carries OriginalName from Google.Protobuf,
 * and the library's JSON formatter and parser use that exact string as the text name. The binary
 * wire format carries only the integer. Every enum here has a member at zero, which is also its
 * first listed member, so a field that was never set reads as that member. Several enums name the
 * same vendors or license kinds under different numbers, so values must move between them by name
 * and never by cast.
 */
using Google.Protobuf.Reflection;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts;

/// <summary>
/// Ethernet is the zero member, so a message that leaves this field unset reads as Ethernet and not
/// as an absent choice.
/// </summary>
public enum CommunicationTypeEnum
{
  [OriginalName("CommunicationType_Ethernet")] CommunicationTypeEthernet = 0,
  [OriginalName("CommunicationType_Serial")] CommunicationTypeSerial = 1,
}

/// <summary>
/// SuccessfulRead is the zero member, so an unset field yields it.
/// </summary>
public enum DeviceAvailabilityByStateMachineTypeEnum
{
  [OriginalName("DeviceAvailabilityByStateMachineType_SuccessfulRead")] DeviceAvailabilityByStateMachineTypeSuccessfulRead = 0,
  [OriginalName("DeviceAvailabilityByStateMachineType_Equals")] DeviceAvailabilityByStateMachineTypeEquals = 1,
  [OriginalName("DeviceAvailabilityByStateMachineType_NotEquals")] DeviceAvailabilityByStateMachineTypeNotEquals = 2,
}

/// <summary>
/// Numbers run from -15 to 15 and are not in declaration order, so compare by value, never by
/// member position. Protobuf writes a negative enum as a ten-byte varint: Idle (-15) costs ten
/// bytes on the wire, where Highest (2) costs one.
/// </summary>
public enum DiagnosticThreadPriorityLevelEnum
{
  [OriginalName("DiagnosticThreadPriorityLevel_Normal")] DiagnosticThreadPriorityLevelNormal = 0,
  [OriginalName("DiagnosticThreadPriorityLevel_AboveNormal")] DiagnosticThreadPriorityLevelAboveNormal = 1,
  [OriginalName("DiagnosticThreadPriorityLevel_Highest")] DiagnosticThreadPriorityLevelHighest = 2,
  [OriginalName("DiagnosticThreadPriorityLevel_TimeCritical")] DiagnosticThreadPriorityLevelTimeCritical = 15,
  [OriginalName("DiagnosticThreadPriorityLevel_Idle")] DiagnosticThreadPriorityLevelIdle = -15,
  [OriginalName("DiagnosticThreadPriorityLevel_Lowest")] DiagnosticThreadPriorityLevelLowest = -2,
  [OriginalName("DiagnosticThreadPriorityLevel_BelowNormal")] DiagnosticThreadPriorityLevelBelowNormal = -1,
}

/// <summary>
/// Unknown is 7, not 0, so a field that was never set reads as Initialized and cannot be told apart
/// from a thread that really is Initialized.
/// </summary>
public enum DiagnosticThreadStateEnum
{
  [OriginalName("DiagnosticThreadState_Initialized")] DiagnosticThreadStateInitialized = 0,
  [OriginalName("DiagnosticThreadState_Ready")] DiagnosticThreadStateReady = 1,
  [OriginalName("DiagnosticThreadState_Running")] DiagnosticThreadStateRunning = 2,
  [OriginalName("DiagnosticThreadState_Standby")] DiagnosticThreadStateStandby = 3,
  [OriginalName("DiagnosticThreadState_Terminated")] DiagnosticThreadStateTerminated = 4,
  [OriginalName("DiagnosticThreadState_Wait")] DiagnosticThreadStateWait = 5,
  [OriginalName("DiagnosticThreadState_Transition")] DiagnosticThreadStateTransition = 6,
  [OriginalName("DiagnosticThreadState_Unknown")] DiagnosticThreadStateUnknown = 7,
}

/// <summary>
/// As with the thread state, Unknown sits at the end (13), so an unset field reads as Executive,
/// the zero member.
/// </summary>
public enum DiagnosticThreadWaitReasonEnum
{
  [OriginalName("DiagnosticThreadWaitReason_Executive")] DiagnosticThreadWaitReasonExecutive = 0,
  [OriginalName("DiagnosticThreadWaitReason_FreePage")] DiagnosticThreadWaitReasonFreePage = 1,
  [OriginalName("DiagnosticThreadWaitReason_PageIn")] DiagnosticThreadWaitReasonPageIn = 2,
  [OriginalName("DiagnosticThreadWaitReason_SystemAllocation")] DiagnosticThreadWaitReasonSystemAllocation = 3,
  [OriginalName("DiagnosticThreadWaitReason_ExecutionDelay")] DiagnosticThreadWaitReasonExecutionDelay = 4,
  [OriginalName("DiagnosticThreadWaitReason_Suspended")] DiagnosticThreadWaitReasonSuspended = 5,
  [OriginalName("DiagnosticThreadWaitReason_UserRequest")] DiagnosticThreadWaitReasonUserRequest = 6,
  [OriginalName("DiagnosticThreadWaitReason_EventPairHigh")] DiagnosticThreadWaitReasonEventPairHigh = 7,
  [OriginalName("DiagnosticThreadWaitReason_EventPairLow")] DiagnosticThreadWaitReasonEventPairLow = 8,
  [OriginalName("DiagnosticThreadWaitReason_LpcReceive")] DiagnosticThreadWaitReasonLpcReceive = 9,
  [OriginalName("DiagnosticThreadWaitReason_LpcReply")] DiagnosticThreadWaitReasonLpcReply = 10,
  [OriginalName("DiagnosticThreadWaitReason_VirtualMemory")] DiagnosticThreadWaitReasonVirtualMemory = 11,
  [OriginalName("DiagnosticThreadWaitReason_PageOut")] DiagnosticThreadWaitReasonPageOut = 12,
  [OriginalName("DiagnosticThreadWaitReason_Unknown")] DiagnosticThreadWaitReasonUnknown = 13,
}

/// <summary>
/// The numbers have gaps (1, 3 and 4 are unused). A C# enum variable can hold any int, so a value
/// with no member, such as 3, can still turn up, and a switch over this enum needs a default
/// branch.
/// </summary>
public enum DorsanexDriverTypeEnum
{
  [OriginalName("DorsanexDriverType_UNKNOWN")] DorsanexDriverTypeUnknown = 0,
  [OriginalName("DorsanexDriverType_HaasMnet")] DorsanexDriverTypeHaasMnet = 2,
  [OriginalName("DorsanexDriverType_HaasSerial")] DorsanexDriverTypeHaasSerial = 5,
  [OriginalName("DorsanexDriverType_MtConnect")] DorsanexDriverTypeMtConnect = 15,
  [OriginalName("DorsanexDriverType_Virtual")] DorsanexDriverTypeVirtual = 16,
  [OriginalName("DorsanexDriverType_Fanuc")] DorsanexDriverTypeFanuc = 19,
  [OriginalName("DorsanexDriverType_Mitsubishi")] DorsanexDriverTypeMitsubishi = 23,
  [OriginalName("DorsanexDriverType_SiemensOperateSLD")] DorsanexDriverTypeSiemensOperateSld = 25,
  [OriginalName("DorsanexDriverType_HaasNextGeneration")] DorsanexDriverTypeHaasNextGeneration = 26,
  [OriginalName("DorsanexDriverType_Dornier")] DorsanexDriverTypeDornier = 28,
  [OriginalName("DorsanexDriverType_SiemensOperateSL7")] DorsanexDriverTypeSiemensOperateSl7 = 30,
  [OriginalName("DorsanexDriverType_Ifm")] DorsanexDriverTypeIfm = 31,
  [OriginalName("DorsanexDriverType_MayerAndCie")] DorsanexDriverTypeMayerAndCie = 32,
  [OriginalName("DorsanexDriverType_OkumaDock")] DorsanexDriverTypeOkumaDock = 33,
  [OriginalName("DorsanexDriverType_MazakDock")] DorsanexDriverTypeMazakDock = 34,
  [OriginalName("DorsanexDriverType_Citizen")] DorsanexDriverTypeCitizen = 35,
  [OriginalName("DorsanexDriverType_OPCUA")] DorsanexDriverTypeOpcua = 36,
}

/// <summary>
/// NotDefined is 2, while SiemensPredefined holds zero, so an unset field reads as
/// SiemensPredefined and not as NotDefined.
/// </summary>
public enum DorsanexSnapshotItemTypeEnum
{
  [OriginalName("DorsanexSnapshotItemType_SiemensPredefined")] DorsanexSnapshotItemTypeSiemensPredefined = 0,
  [OriginalName("DorsanexSnapshotItemType_SiemensUserDefined")] DorsanexSnapshotItemTypeSiemensUserDefined = 1,
  [OriginalName("DorsanexSnapshotItemType_NotDefined")] DorsanexSnapshotItemTypeNotDefined = 2,
}

/// <summary>
/// The numbers do not match DorsanexDriverTypeEnum for the same vendor (for example Fanuc is 19 there
/// and 24 here), so never cast one enum to the other.
/// </summary>
public enum DorsanexSnapshotTypeEnum
{
  /// <summary>Represents an unknown snapshot.</summary>
  [OriginalName("DorsanexSnapshotType_UNKNOWN")] DorsanexSnapshotTypeUnknown = 0,
  [OriginalName("DorsanexSnapshotType_HaasMnet")] DorsanexSnapshotTypeHaasMnet = 2,
  [OriginalName("DorsanexSnapshotType_HaasSerial")] DorsanexSnapshotTypeHaasSerial = 3,
  /// <summary>
  /// Siemens appears here as four kinds (11, 25, 26, 36) but as two in DorsanexDriverTypeEnum (25,
  /// 30). Number 25 is SiemensAdvancedSubscription here but SiemensOperateSLD there, so the two
  /// enums have no one-to-one mapping.
  /// </summary>
  [OriginalName("DorsanexSnapshotType_SiemensOperate")] DorsanexSnapshotTypeSiemensOperate = 11,
  [OriginalName("DorsanexSnapshotType_Okuma")] DorsanexSnapshotTypeOkuma = 14,
  /// <summary>
  /// Okuma and MtConnect each have a plain member and a Subscription member (14 and 16, 19 and 20).
  /// </summary>
  [OriginalName("DorsanexSnapshotType_OkumaSubscription")] DorsanexSnapshotTypeOkumaSubscription = 16,
  [OriginalName("DorsanexSnapshotType_MtConnect")] DorsanexSnapshotTypeMtConnect = 19,
  [OriginalName("DorsanexSnapshotType_MtConnectSubscription")] DorsanexSnapshotTypeMtConnectSubscription = 20,
  [OriginalName("DorsanexSnapshotType_Virtual")] DorsanexSnapshotTypeVirtual = 21,
  [OriginalName("DorsanexSnapshotType_Fanuc")] DorsanexSnapshotTypeFanuc = 24,
  [OriginalName("DorsanexSnapshotType_SiemensAdvancedSubscription")] DorsanexSnapshotTypeSiemensAdvancedSubscription = 25,
  [OriginalName("DorsanexSnapshotType_SiemensAdvancedRequest")] DorsanexSnapshotTypeSiemensAdvancedRequest = 26,
  [OriginalName("DorsanexSnapshotType_Mitsubishi")] DorsanexSnapshotTypeMitsubishi = 28,
  [OriginalName("DorsanexSnapshotType_Mazak")] DorsanexSnapshotTypeMazak = 29,
  [OriginalName("DorsanexSnapshotType_HaasNextGeneration")] DorsanexSnapshotTypeHaasNextGeneration = 30,
  [OriginalName("DorsanexSnapshotType_Dornier")] DorsanexSnapshotTypeDornier = 32,
  [OriginalName("DorsanexSnapshotType_Ifm")] DorsanexSnapshotTypeIfm = 34,
  [OriginalName("DorsanexSnapshotType_MayerAndCie")] DorsanexSnapshotTypeMayerAndCie = 35,
  [OriginalName("DorsanexSnapshotType_SiemensParameterRequest")] DorsanexSnapshotTypeSiemensParameterRequest = 36,
  [OriginalName("DorsanexSnapshotType_OpcUaSubscription")] DorsanexSnapshotTypeOpcUaSubscription = 37,
}

/// <summary>
/// Every member is a single bit except the composites. UploadAndActivate (6) is SelectProgram 2 |
/// UploadProgram 4, and All (1119) is 1+2+4+8+16+64+1024, the OR of every single-bit member. Bits
/// 32, 128, 256 and 512 have no member. Test a capability with (value &amp;
/// DriverSupportsUploadProgram) != 0 and not with ==, because a driver reporting 6 also supports
/// upload. The type has no [Flags] attribute, so a combination without its own member, such as 3,
/// formats as the bare number.
/// </summary>
public enum DriverSupportsEnum
{
  [OriginalName("DriverSupports_None")] DriverSupportsNone = 0,
  [OriginalName("DriverSupports_BrowsePrograms")] DriverSupportsBrowsePrograms = 1,
  [OriginalName("DriverSupports_SelectProgram")] DriverSupportsSelectProgram = 2,
  [OriginalName("DriverSupports_UploadProgram")] DriverSupportsUploadProgram = 4,
  /// <summary>
  /// Equality with 6 needs both bits set: a value of 4 alone (upload without select) is not
  /// UploadAndActivate.
  /// </summary>
  [OriginalName("DriverSupports_UploadAndActivate")] DriverSupportsUploadAndActivate = 6,
  [OriginalName("DriverSupports_DownloadProgram")] DriverSupportsDownloadProgram = 8,
  [OriginalName("DriverSupports_CaptureScreen")] DriverSupportsCaptureScreen = 16,
  [OriginalName("DriverSupports_Reconfigure")] DriverSupportsReconfigure = 64,
  [OriginalName("DriverSupports_Localization")] DriverSupportsLocalization = 1024,
  [OriginalName("DriverSupports_All")] DriverSupportsAll = 1119,
}

/// <summary>
/// The numbers differ from DorsanexDriverTypeEnum for the same vendor (Fanuc is 14 here and 19 there),
/// so map between the two by name, not by number.
/// </summary>
public enum EthernetDriverKindEnum
{
  [OriginalName("EthernetDriverKind_Undefined")] EthernetDriverKindUndefined = 0,
  [OriginalName("EthernetDriverKind_HaasMnet")] EthernetDriverKindHaasMnet = 2,
  [OriginalName("EthernetDriverKind_Okuma")] EthernetDriverKindOkuma = 8,
  [OriginalName("EthernetDriverKind_Fanuc")] EthernetDriverKindFanuc = 14,
  [OriginalName("EthernetDriverKind_Mazak")] EthernetDriverKindMazak = 18,
  [OriginalName("EthernetDriverKind_SiemensOperateSLD")] EthernetDriverKindSiemensOperateSld = 19,
  [OriginalName("EthernetDriverKind_HaasNextGeneration")] EthernetDriverKindHaasNextGeneration = 20,
  [OriginalName("EthernetDriverKind_Dornier")] EthernetDriverKindDornier = 22,
  [OriginalName("EthernetDriverKind_SiemensOperateSL7")] EthernetDriverKindSiemensOperateSl7 = 24,
  [OriginalName("EthernetDriverKind_Mitsubishi")] EthernetDriverKindMitsubishi = 25,
  [OriginalName("EthernetDriverKind_Ifm")] EthernetDriverKindIfm = 26,
  [OriginalName("EthernetDriverKind_MayerAndCie")] EthernetDriverKindMayerAndCie = 27,
  [OriginalName("EthernetDriverKind_Citizen")] EthernetDriverKindCitizen = 28,
  [OriginalName("EthernetDriverKind_OPCUA")] EthernetDriverKindOpcua = 29,
  /// <summary>
  /// HaasSerial is 30 here but 5 in DorsanexDriverTypeEnum. In that enum, 30 is SiemensOperateSL7,
  /// so a numeric cast would silently pick another vendor.
  /// </summary>
  [OriginalName("EthernetDriverKind_HaasSerial")] EthernetDriverKindHaasSerial = 30,
}

/// <summary>
/// The JSON parser matches the OriginalName strings exactly, so text input must use
/// "EventProviderType_Undefinded" as spelled. Renaming only the C# member leaves the JSON names
/// unchanged.
/// </summary>
public enum EventProviderTypeEnum
{
  [OriginalName("EventProviderType_Undefinded")] EventProviderTypeUndefinded = 0,
  [OriginalName("EventProviderType_Snapshot")] EventProviderTypeSnapshot = 1,
  [OriginalName("EventProviderType_State")] EventProviderTypeState = 2,
  [OriginalName("EventProviderType_Script")] EventProviderTypeScript = 3,
}

/// <summary>
/// There are only two members, at 0 and 3. A value of 1 or 2 can still be held, but it matches
/// neither member.
/// </summary>
public enum EventTransportTypeEnum
{
  [OriginalName("EventTransportType_Undefinded")] EventTransportTypeUndefinded = 0,
  [OriginalName("EventTransportType_GrpcTransport")] EventTransportTypeGrpcTransport = 3,
}

/// <summary>
/// Numbers 0 to 2 line up in meaning with EventProviderTypeEnum (Snapshot 1, State 2), but 3 is
/// Timer here and Script there, so the two are not interchangeable.
/// </summary>
public enum EventTriggerTypeEnum
{
  [OriginalName("EventTriggerType_Undefinded")] EventTriggerTypeUndefinded = 0,
  [OriginalName("EventTriggerType_Snapshot")] EventTriggerTypeSnapshot = 1,
  [OriginalName("EventTriggerType_State")] EventTriggerTypeState = 2,
  [OriginalName("EventTriggerType_Timer")] EventTriggerTypeTimer = 3,
}

/// <summary>
/// Undefined at zero keeps an unset state apart from every real state, 1 through 7.
/// </summary>
public enum ExtendedMachineStateTypeEnum
{
  [OriginalName("ExtendedMachineStateType_Undefined")] ExtendedMachineStateTypeUndefined = 0,
  [OriginalName("ExtendedMachineStateType_Production")] ExtendedMachineStateTypeProduction = 1,
  [OriginalName("ExtendedMachineStateType_EmergencyStop")] ExtendedMachineStateTypeEmergencyStop = 2,
  [OriginalName("ExtendedMachineStateType_Adjustment")] ExtendedMachineStateTypeAdjustment = 3,
  [OriginalName("ExtendedMachineStateType_SwitchedOn")] ExtendedMachineStateTypeSwitchedOn = 4,
  [OriginalName("ExtendedMachineStateType_SwitchedOff")] ExtendedMachineStateTypeSwitchedOff = 5,
  [OriginalName("ExtendedMachineStateType_Maintenance")] ExtendedMachineStateTypeMaintenance = 6,
  [OriginalName("ExtendedMachineStateType_Innovation")] ExtendedMachineStateTypeInnovation = 7,
}

/// <summary>
/// The members are numbered without gaps from 0 to 15, so an unset field reads as Series15, the
/// same as a real Series15 controller.
/// </summary>
public enum FanucCncTypeEnum
{
  [OriginalName("FanucCncType_Series15")] FanucCncTypeSeries15 = 0,
  [OriginalName("FanucCncType_Series15i")] FanucCncTypeSeries15I = 1,
  [OriginalName("FanucCncType_Series16")] FanucCncTypeSeries16 = 2,
  [OriginalName("FanucCncType_Series16i")] FanucCncTypeSeries16I = 3,
  [OriginalName("FanucCncType_Series18")] FanucCncTypeSeries18 = 4,
  [OriginalName("FanucCncType_Series18i")] FanucCncTypeSeries18I = 5,
  [OriginalName("FanucCncType_Series21")] FanucCncTypeSeries21 = 6,
  [OriginalName("FanucCncType_Series21i")] FanucCncTypeSeries21I = 7,
  [OriginalName("FanucCncType_Series30i")] FanucCncTypeSeries30I = 8,
  [OriginalName("FanucCncType_Series31i")] FanucCncTypeSeries31I = 9,
  [OriginalName("FanucCncType_Series32i")] FanucCncTypeSeries32I = 10,
  [OriginalName("FanucCncType_Series35i")] FanucCncTypeSeries35I = 11,
  [OriginalName("FanucCncType_Series0i")] FanucCncTypeSeries0I = 12,
  [OriginalName("FanucCncType_PowerMateiD")] FanucCncTypePowerMateiD = 13,
  [OriginalName("FanucCncType_PowerMateiH")] FanucCncTypePowerMateiH = 14,
  [OriginalName("FanucCncType_PowerMotionI")] FanucCncTypePowerMotionI = 15,
}

/// <summary>
/// Five is skipped (there is no E), so a received 5 has no member. The zero member means "no model
/// information", so an unset field and a reported lack of information read the same.
/// </summary>
public enum FanucModelEnum
{
  [OriginalName("FanucModel_NoModelInformation")] FanucModelNoModelInformation = 0,
  [OriginalName("FanucModel_A")] FanucModelA = 1,
  [OriginalName("FanucModel_B")] FanucModelB = 2,
  [OriginalName("FanucModel_C")] FanucModelC = 3,
  [OriginalName("FanucModel_D")] FanucModelD = 4,
  [OriginalName("FanucModel_F")] FanucModelF = 6,
}

/// <summary>
/// The members are numbered without gaps from 0 to 7, and M at zero is what an unset field reads
/// as.
/// </summary>
public enum FanucMtTypeEnum
{
  [OriginalName("FanucMtType_M")] FanucMtTypeM = 0,
  [OriginalName("FanucMtType_T")] FanucMtTypeT = 1,
  [OriginalName("FanucMtType_MM")] FanucMtTypeMm = 2,
  [OriginalName("FanucMtType_TT")] FanucMtTypeTt = 3,
  [OriginalName("FanucMtType_MT")] FanucMtTypeMt = 4,
  [OriginalName("FanucMtType_P")] FanucMtTypeP = 5,
  [OriginalName("FanucMtType_L")] FanucMtTypeL = 6,
  [OriginalName("FanucMtType_W")] FanucMtTypeW = 7,
}

/// <summary>
/// PlainText at zero is what an unset field reads as, and it is separate from the named encodings
/// UTF8 (1), Ascii (2) and the rest. UTF16 (7) and UTF32 (8) come after Mazatrol (6), so a numeric
/// range does not group the plain-text encodings.
/// </summary>
public enum FileFormatEnum
{
  [OriginalName("FileFormat_PlainText")] FileFormatPlainText = 0,
  [OriginalName("FileFormat_PlainTextUTF8")] FileFormatPlainTextUtf8 = 1,
  [OriginalName("FileFormat_PlainTextAscii")] FileFormatPlainTextAscii = 2,
  [OriginalName("FileFormat_PlainTextCp1251")] FileFormatPlainTextCp1251 = 3,
  [OriginalName("FileFormat_PlainTextCp866")] FileFormatPlainTextCp866 = 4,
  [OriginalName("FileFormat_PlainTextKoi8r")] FileFormatPlainTextKoi8R = 5,
  [OriginalName("FileFormat_Mazatrol")] FileFormatMazatrol = 6,
  [OriginalName("FileFormat_PlainTextUTF16")] FileFormatPlainTextUtf16 = 7,
  [OriginalName("FileFormat_PlainTextUTF32")] FileFormatPlainTextUtf32 = 8,
  [OriginalName("FileFormat_DornierXml")] FileFormatDornierXml = 9,
}

/// <summary>
/// RequestToSendXOnXOff (3) equals XOnXOff 1 | RequestToSend 2, so the four members cover every mix
/// of the two bits.
/// </summary>
public enum HandshakeEnum
{
  [OriginalName("Handshake_None")] HandshakeNone = 0,
  [OriginalName("Handshake_XOnXOff")] HandshakeXonXoff = 1,
  [OriginalName("Handshake_RequestToSend")] HandshakeRequestToSend = 2,
  [OriginalName("Handshake_RequestToSendXOnXOff")] HandshakeRequestToSendXonXoff = 3,
}

/// <summary>
/// Ok is 1, not 0, so an unset status reads as Unknown. A check for a usable key must compare with
/// Ok, because a test for "none of the failures" also passes Unknown. The C# member names drop the
/// type prefix, but OriginalName still carries it for JSON.
/// </summary>
public enum LicenseKeyStatus
{
  [OriginalName("LicenseKeyStatus_Unknown")] Unknown = 0,
  [OriginalName("LicenseKeyStatus_Ok")] Ok = 1,
  [OriginalName("LicenseKeyStatus_FileReadFailure")] FileReadFailure = 2,
  [OriginalName("LicenseKeyStatus_InvalidSignature")] InvalidSignature = 3,
  [OriginalName("LicenseKeyStatus_InvalidDeviceType")] InvalidDeviceType = 4,
  [OriginalName("LicenseKeyStatus_InvalidInstance")] InvalidInstance = 5,
  [OriginalName("LicenseKeyStatus_InvalidHid")] InvalidHid = 6,
  [OriginalName("LicenseKeyStatus_Expired")] Expired = 7,
}

/// <summary>
/// This enum holds the same license kinds as LicenseTypeEnum, with other numbers: Production is 1
/// here and 20 there, Trial is 2 and 10, and TrialNoHid is 3 and 40. Convert between them by name.
/// The double underscore in the OriginalName strings keeps these JSON names apart from
/// LicenseTypeEnum's.
/// </summary>
public enum LicenseType
{
  [OriginalName("LicenseType__Unknown")] Unknown = 0,
  [OriginalName("LicenseType__Production")] Production = 1,
  [OriginalName("LicenseType__Trial")] Trial = 2,
  [OriginalName("LicenseType__TrialNoHid")] TrialNoHid = 3,
}

// The license type.
public enum LicenseTypeEnum
{
  /// <summary>
  /// The zero members are the only values the two license enums share by number.
  /// </summary>
  [OriginalName("LicenseType_Undefined")] LicenseTypeUndefined = 0,
  [OriginalName("LicenseType_Trial")] LicenseTypeTrial = 10,
  [OriginalName("LicenseType_Production")] LicenseTypeProduction = 20,
  [OriginalName("LicenseType_TrialNoHid")] LicenseTypeTrialNoHid = 40,
}

/// <summary>
/// Numbers rise with verbosity from Off (0) to All (6), so a numeric threshold works. With Info (4)
/// configured, Warn (3) passes level &lt;= 4 and Debug (5) does not. An unset level reads as Off.
/// </summary>
public enum LogLevelEnum
{
  [OriginalName("LogLevel_Off")] LogLevelOff = 0,
  [OriginalName("LogLevel_Fatal")] LogLevelFatal = 1,
  [OriginalName("LogLevel_Error")] LogLevelError = 2,
  [OriginalName("LogLevel_Warn")] LogLevelWarn = 3,
  [OriginalName("LogLevel_Info")] LogLevelInfo = 4,
  [OriginalName("LogLevel_Debug")] LogLevelDebug = 5,
  [OriginalName("LogLevel_All")] LogLevelAll = 6,
}

/// <summary>
/// Undefined sits at zero, so an unset type reads as Undefined and not as Info or another real
/// category.
/// </summary>
public enum MachineMessageTypeEnum
{
  [OriginalName("MachineMessageType_Undefined")] MachineMessageTypeUndefined = 0,
  [OriginalName("MachineMessageType_Error")] MachineMessageTypeError = 1,
  [OriginalName("MachineMessageType_Accident")] MachineMessageTypeAccident = 2,
  [OriginalName("MachineMessageType_Warning")] MachineMessageTypeWarning = 3,
  [OriginalName("MachineMessageType_Info")] MachineMessageTypeInfo = 4,
}
