#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {

  #region Enums
  /// <summary>Available MachineMode values</summary>
  public enum MachineModeEnum {
    /// <summary>
    /// Undefined holds 0, so a message that omits the mode decodes as Undefined rather than as a
    /// real mode. The values run without gaps from 0 to 23. Google.Protobuf keeps an unrecognised
    /// number, such as 24 from a newer sender, as a cast integer instead of rejecting it, so a
    /// switch over this enum needs a default branch.
    /// </summary>
    [pbr::OriginalName("MachineMode_Undefined")] MachineModeUndefined = 0,
    [pbr::OriginalName("MachineMode_Manual")] MachineModeManual = 1,
    [pbr::OriginalName("MachineMode_MDI")] MachineModeMdi = 2,
    [pbr::OriginalName("MachineMode_Reference")] MachineModeReference = 3,
    [pbr::OriginalName("MachineMode_Single")] MachineModeSingle = 4,
    [pbr::OriginalName("MachineMode_Automatic")] MachineModeAutomatic = 5,
    [pbr::OriginalName("MachineMode_Handle")] MachineModeHandle = 6,
    [pbr::OriginalName("MachineMode_Memory")] MachineModeMemory = 7,
    [pbr::OriginalName("MachineMode_Remote")] MachineModeRemote = 8,
    [pbr::OriginalName("MachineMode_Incremental")] MachineModeIncremental = 9,
    [pbr::OriginalName("MachineMode_Jog")] MachineModeJog = 10,
    [pbr::OriginalName("MachineMode_DryRun")] MachineModeDryRun = 11,
    [pbr::OriginalName("MachineMode_MachineLock")] MachineModeMachineLock = 12,
    [pbr::OriginalName("MachineMode_TeachIn")] MachineModeTeachIn = 13,
    [pbr::OriginalName("MachineMode_Edit")] MachineModeEdit = 14,
    [pbr::OriginalName("MachineMode_TeachInJog")] MachineModeTeachInJog = 15,
    [pbr::OriginalName("MachineMode_TeachInHandle")] MachineModeTeachInHandle = 16,
    [pbr::OriginalName("MachineMode_RefToZero")] MachineModeRefToZero = 17,
    [pbr::OriginalName("MachineMode_RefToPoint")] MachineModeRefToPoint = 18,
    [pbr::OriginalName("MachineMode_SkipFrameAutomatic")] MachineModeSkipFrameAutomatic = 19,
    [pbr::OriginalName("MachineMode_RapidAutomatic")] MachineModeRapidAutomatic = 20,
    [pbr::OriginalName("MachineMode_AutomaticWithM1")] MachineModeAutomaticWithM1 = 21,
    [pbr::OriginalName("MachineMode_Diagnostic")] MachineModeDiagnostic = 22,
    [pbr::OriginalName("MachineMode_Idle")] MachineModeIdle = 23,
  }

  /// <summary>Available MachineProgramStatus values</summary>
  public enum MachineProgramStatusEnum {
    /// <summary>
    /// The numbers skip 1, 4 and 5. Only the integer is serialized, so a stored 6 reads as Running
    /// only while Running keeps the number 6. Renumbering a member or reusing a gap changes what
    /// existing messages decode to.
    /// </summary>
    [pbr::OriginalName("MachineProgramStatus_Undefined")] MachineProgramStatusUndefined = 0,
    [pbr::OriginalName("MachineProgramStatus_Complete")] MachineProgramStatusComplete = 2,
    [pbr::OriginalName("MachineProgramStatus_Cancel")] MachineProgramStatusCancel = 3,
    [pbr::OriginalName("MachineProgramStatus_Running")] MachineProgramStatusRunning = 6,
    [pbr::OriginalName("MachineProgramStatus_Idle")] MachineProgramStatusIdle = 7,
    [pbr::OriginalName("MachineProgramStatus_Waiting")] MachineProgramStatusWaiting = 8,
  }

  /// <summary>Available MachineStateType values</summary>
  public enum MachineStateTypeEnum {
    /// <summary>
    /// Undefined at 0 keeps an unreported state apart from real states such as Production (1) or
    /// EmergencyStop (2).
    /// </summary>
    [pbr::OriginalName("MachineStateType_Undefined")] MachineStateTypeUndefined = 0,
    [pbr::OriginalName("MachineStateType_Production")] MachineStateTypeProduction = 1,
    [pbr::OriginalName("MachineStateType_EmergencyStop")] MachineStateTypeEmergencyStop = 2,
    [pbr::OriginalName("MachineStateType_Adjustment")] MachineStateTypeAdjustment = 3,
    [pbr::OriginalName("MachineStateType_SwitchedOn")] MachineStateTypeSwitchedOn = 4,
    [pbr::OriginalName("MachineStateType_SwitchedOff")] MachineStateTypeSwitchedOff = 5,
  }

  /// <summary>Available MachineType values</summary>
  public enum MachineTypeEnum {
    /// <summary>
    /// This enum has no undefined member, and Lathe holds 0. A message that omits the machine type
    /// therefore decodes as Lathe and cannot be told apart from one that set Lathe explicitly.
    /// </summary>
    [pbr::OriginalName("MachineType_Lathe")] MachineTypeLathe = 0,
    [pbr::OriginalName("MachineType_Mill")] MachineTypeMill = 1,
  }

  /// <summary>Available OpcUaLicenseCommunicationStatus values</summary>
  public enum OpcUaLicenseCommunicationStatus {
    /// <summary>
    /// NoError holds 0, so a reply whose status field is unset reads as success. Every other member
    /// is a distinct nonzero code from 1 to 15. Here the OriginalName values carry no prefix, so
    /// each schema name equals its C# name.
    /// </summary>
    [pbr::OriginalName("NoError")] NoError = 0,
    [pbr::OriginalName("DriverNotFound")] DriverNotFound = 1,
    [pbr::OriginalName("NotOpcUaDriver")] NotOpcUaDriver = 2,
    [pbr::OriginalName("EmptyLicenseDataPassed")] EmptyLicenseDataPassed = 3,
    [pbr::OriginalName("LicenseControlNodeMissing")] LicenseControlNodeMissing = 4,
    [pbr::OriginalName("LicenseUpgradeNodeMissing")] LicenseUpgradeNodeMissing = 5,
    [pbr::OriginalName("InvokeLicenseUpgradeFailure")] InvokeLicenseUpgradeFailure = 6,
    [pbr::OriginalName("NamespacesMissing")] NamespacesMissing = 7,
    [pbr::OriginalName("DorsanexLicensingNotSupported")] DorsanexLicensingNotSupported = 8,
    [pbr::OriginalName("OpcUaClientCallFailed")] OpcUaClientCallFailed = 9,
    [pbr::OriginalName("RuntimeNodeNotFound")] RuntimeNodeNotFound = 10,
    [pbr::OriginalName("RuntimeNodeTypeUnexpected")] RuntimeNodeTypeUnexpected = 11,
    [pbr::OriginalName("LicenseKeyNodeNotFound")] LicenseKeyNodeNotFound = 12,
    [pbr::OriginalName("LicenseKeNodeTypeUnexpected")] LicenseKeNodeTypeUnexpected = 13,
    [pbr::OriginalName("PropertyTypeUnexpected")] PropertyTypeUnexpected = 14,
    [pbr::OriginalName("PropertyNotFound")] PropertyNotFound = 15,
  }

  /// <summary>Available OpcUaNetworkProtocol values</summary>
  public enum OpcUaNetworkProtocolEnum {
    /// <summary>
    /// OpcTcp holds 0 and is what an unset protocol field decodes to. Http or Https must be set
    /// explicitly to be seen by the receiver.
    /// </summary>
    [pbr::OriginalName("OpcUaNetworkProtocol_OpcTcp")] OpcUaNetworkProtocolOpcTcp = 0,
    [pbr::OriginalName("OpcUaNetworkProtocol_Http")] OpcUaNetworkProtocolHttp = 1,
    [pbr::OriginalName("OpcUaNetworkProtocol_Https")] OpcUaNetworkProtocolHttps = 2,
  }

  /// <summary>Available OpcUaNodeClass values</summary>
  public enum OpcUaNodeClassEnum {
    /// <summary>
    /// Apart from Unspecified at 0, each member is a single bit from 1 to 128. The enum has no
    /// Flags attribute, so a combined value has no name. For example, Object | Variable = 1 + 2 = 3
    /// matches no member, and ToString returns "3".
    /// </summary>
    [pbr::OriginalName("OpcUaNodeClass_Unspecified")] OpcUaNodeClassUnspecified = 0,
    [pbr::OriginalName("OpcUaNodeClass_Object")] OpcUaNodeClassObject = 1,
    [pbr::OriginalName("OpcUaNodeClass_Variable")] OpcUaNodeClassVariable = 2,
    [pbr::OriginalName("OpcUaNodeClass_Method")] OpcUaNodeClassMethod = 4,
    [pbr::OriginalName("OpcUaNodeClass_ObjectType")] OpcUaNodeClassObjectType = 8,
    [pbr::OriginalName("OpcUaNodeClass_VariableType")] OpcUaNodeClassVariableType = 16,
    [pbr::OriginalName("OpcUaNodeClass_ReferenceType")] OpcUaNodeClassReferenceType = 32,
    [pbr::OriginalName("OpcUaNodeClass_DataType")] OpcUaNodeClassDataType = 64,
    [pbr::OriginalName("OpcUaNodeClass_View")] OpcUaNodeClassView = 128,
  }

  /// <summary>Available OpcUaUserTokenType values</summary>
  public enum OpcUaUserTokenTypeEnum {
    /// <summary>
    /// Anonymous holds 0, so a token type left unset decodes as anonymous rather than as UserName
    /// or any of the other kinds.
    /// </summary>
    [pbr::OriginalName("OpcUaUserTokenType_Anonymous")] OpcUaUserTokenTypeAnonymous = 0,
    [pbr::OriginalName("OpcUaUserTokenType_UserName")] OpcUaUserTokenTypeUserName = 1,
    [pbr::OriginalName("OpcUaUserTokenType_Certificate")] OpcUaUserTokenTypeCertificate = 2,
    [pbr::OriginalName("OpcUaUserTokenType_IssuedToken")] OpcUaUserTokenTypeIssuedToken = 3,
  }

  /// <summary>Available ParityEnum values</summary>
  public enum ParityEnum {
    /// <summary>
    /// None holds 0 and is the parity an unset field yields. The five members cover 0 to 4 without
    /// gaps.
    /// </summary>
    [pbr::OriginalName("Parity_None")] ParityNone = 0,
    [pbr::OriginalName("Parity_Odd")] ParityOdd = 1,
    [pbr::OriginalName("Parity_Even")] ParityEven = 2,
    [pbr::OriginalName("Parity_Mark")] ParityMark = 3,
    [pbr::OriginalName("Parity_Space")] ParitySpace = 4,
  }

  /// <summary>Available SerialConnectionTypeEnum values</summary>
  public enum SerialConnectionTypeEnum {
    /// <summary>
    /// Serial holds 0, so MoxaSerial is seen only when a sender sets it explicitly.
    /// </summary>
    [pbr::OriginalName("SerialConnectionType_Serial")] SerialConnectionTypeSerial = 0,
    [pbr::OriginalName("SerialConnectionType_MoxaSerial")] SerialConnectionTypeMoxaSerial = 1,
  }

  /// <summary>Available SerialDriverKindEnum values</summary>
  public enum SerialDriverKindEnum {
    /// <summary>
    /// NotSpecific holds 0 and is the driver kind an omitted field decodes to.
    /// </summary>
    [pbr::OriginalName("SerialDriverKind_NotSpecific")] SerialDriverKindNotSpecific = 0,
    [pbr::OriginalName("SerialDriverKind_HaasSerial")] SerialDriverKindHaasSerial = 1,
  }

  /// <summary>Available ServerStatusType values</summary>
  public enum ServerStatusTypeEnum {
    /// <summary>
    /// Offline holds 0, so a status message without this field reads as offline, never as online.
    /// </summary>
    [pbr::OriginalName("ServerStatusType_Offline")] ServerStatusTypeOffline = 0,
    [pbr::OriginalName("ServerStatusType_Online")] ServerStatusTypeOnline = 1,
  }

  /// <summary>Available SiemensOperateSnapshotReadTypeEnum values</summary>
  public enum SiemensOperateSnapshotReadTypeEnum {
    /// <summary>
    /// OneByOne holds 0 and is the read type assumed when the field is unset. All and Subscription
    /// must be chosen explicitly.
    /// </summary>
    [pbr::OriginalName("SiemensOperateSnapshotReadType_OneByOne")] SiemensOperateSnapshotReadTypeOneByOne = 0,
    [pbr::OriginalName("SiemensOperateSnapshotReadType_All")] SiemensOperateSnapshotReadTypeAll = 1,
    [pbr::OriginalName("SiemensOperateSnapshotReadType_Subscription")] SiemensOperateSnapshotReadTypeSubscription = 2,
  }

  /// <summary>Available SimpleStateProviderOperationTypeEnum values</summary>
  public enum SimpleStateProviderOperationTypeEnum {
    /// <summary>
    /// Undefined at 0 keeps an unset operation apart from the operations numbered 1 to 10. A
    /// consumer that maps operations to behaviour therefore sees Undefined, not Multiply, for an
    /// omitted field.
    /// </summary>
    [pbr::OriginalName("SimpleStateProviderOperationType_Undefined")] SimpleStateProviderOperationTypeUndefined = 0,
    [pbr::OriginalName("SimpleStateProviderOperationType_Multiply")] SimpleStateProviderOperationTypeMultiply = 1,
    [pbr::OriginalName("SimpleStateProviderOperationType_Greater")] SimpleStateProviderOperationTypeGreater = 2,
    [pbr::OriginalName("SimpleStateProviderOperationType_Less")] SimpleStateProviderOperationTypeLess = 3,
    [pbr::OriginalName("SimpleStateProviderOperationType_Equal")] SimpleStateProviderOperationTypeEqual = 4,
    [pbr::OriginalName("SimpleStateProviderOperationType_GreaterOrEqual")] SimpleStateProviderOperationTypeGreaterOrEqual = 5,
    [pbr::OriginalName("SimpleStateProviderOperationType_LessOrEqual")] SimpleStateProviderOperationTypeLessOrEqual = 6,
    [pbr::OriginalName("SimpleStateProviderOperationType_Constant")] SimpleStateProviderOperationTypeConstant = 7,
    [pbr::OriginalName("SimpleStateProviderOperationType_Abs")] SimpleStateProviderOperationTypeAbs = 8,
    [pbr::OriginalName("SimpleStateProviderOperationType_AbsGreater")] SimpleStateProviderOperationTypeAbsGreater = 9,
    [pbr::OriginalName("SimpleStateProviderOperationType_Round")] SimpleStateProviderOperationTypeRound = 10,
  }

  /// <summary>Available SnapshotItemConverterTypeEnum values</summary>
  public enum SnapshotItemConverterTypeEnum {
    /// <summary>
    /// NotDefined holds 0, so an omitted converter decodes as NotDefined rather than as any of the
    /// conversions numbered 1 to 16.
    /// </summary>
    [pbr::OriginalName("SnapshotItemConverterType_NotDefined")] SnapshotItemConverterTypeNotDefined = 0,
    [pbr::OriginalName("SnapshotItemConverterType_StrToGuid")] SnapshotItemConverterTypeStrToGuid = 1,
    [pbr::OriginalName("SnapshotItemConverterType_StrToBool")] SnapshotItemConverterTypeStrToBool = 2,
    [pbr::OriginalName("SnapshotItemConverterType_StrToByte")] SnapshotItemConverterTypeStrToByte = 3,
    [pbr::OriginalName("SnapshotItemConverterType_StrToSbyte")] SnapshotItemConverterTypeStrToSbyte = 4,
    [pbr::OriginalName("SnapshotItemConverterType_StrToShort")] SnapshotItemConverterTypeStrToShort = 5,
    [pbr::OriginalName("SnapshotItemConverterType_StrToUshort")] SnapshotItemConverterTypeStrToUshort = 6,
    [pbr::OriginalName("SnapshotItemConverterType_StrToInt")] SnapshotItemConverterTypeStrToInt = 7,
    [pbr::OriginalName("SnapshotItemConverterType_StrToUint")] SnapshotItemConverterTypeStrToUint = 8,
    [pbr::OriginalName("SnapshotItemConverterType_StrToLong")] SnapshotItemConverterTypeStrToLong = 9,
    [pbr::OriginalName("SnapshotItemConverterType_StrToUlong")] SnapshotItemConverterTypeStrToUlong = 10,
    [pbr::OriginalName("SnapshotItemConverterType_StrToFloat")] SnapshotItemConverterTypeStrToFloat = 11,
    [pbr::OriginalName("SnapshotItemConverterType_StrToDouble")] SnapshotItemConverterTypeStrToDouble = 12,
    [pbr::OriginalName("SnapshotItemConverterType_StrToDecimal")] SnapshotItemConverterTypeStrToDecimal = 13,
    [pbr::OriginalName("SnapshotItemConverterType_StrToStr")] SnapshotItemConverterTypeStrToStr = 14,
    [pbr::OriginalName("SnapshotItemConverterType_StrToDateTime")] SnapshotItemConverterTypeStrToDateTime = 15,
    [pbr::OriginalName("SnapshotItemConverterType_StrToTimeSpan")] SnapshotItemConverterTypeStrToTimeSpan = 16,
  }

  /// <summary>Available SnapshotItemValueTypeEnum values</summary>
  public enum SnapshotItemValueTypeEnum {
    /// <summary>
    /// Unlike the converter enum, NotDefined here is 9 and Bool holds 0. An unset value type
    /// therefore decodes as Bool, not NotDefined. Code looking for "no type given" cannot rely on
    /// NotDefined to catch an omitted field.
    /// </summary>
    [pbr::OriginalName("SnapshotItemValueType_Bool")] SnapshotItemValueTypeBool = 0,
    [pbr::OriginalName("SnapshotItemValueType_Char")] SnapshotItemValueTypeChar = 1,
    [pbr::OriginalName("SnapshotItemValueType_Byte")] SnapshotItemValueTypeByte = 2,
    [pbr::OriginalName("SnapshotItemValueType_Ushort")] SnapshotItemValueTypeUshort = 3,
    [pbr::OriginalName("SnapshotItemValueType_Short")] SnapshotItemValueTypeShort = 4,
    [pbr::OriginalName("SnapshotItemValueType_Int")] SnapshotItemValueTypeInt = 5,
    [pbr::OriginalName("SnapshotItemValueType_Float")] SnapshotItemValueTypeFloat = 6,
    [pbr::OriginalName("SnapshotItemValueType_Double")] SnapshotItemValueTypeDouble = 7,
    [pbr::OriginalName("SnapshotItemValueType_String")] SnapshotItemValueTypeString = 8,
    [pbr::OriginalName("SnapshotItemValueType_NotDefined")] SnapshotItemValueTypeNotDefined = 9,
  }

  /// <summary>Available StateProviderType values</summary>
  public enum StateProviderTypeEnum {
    /// <summary>
    /// NotDefined holds 0, so a message without a provider type decodes as NotDefined, not as
    /// Simple or Script.
    /// </summary>
    [pbr::OriginalName("StateProviderType_NotDefined")] StateProviderTypeNotDefined = 0,
    [pbr::OriginalName("StateProviderType_Simple")] StateProviderTypeSimple = 1,
    [pbr::OriginalName("StateProviderType_Script")] StateProviderTypeScript = 2,
  }

  /// <summary>Available StateTriggerTypeEnum values</summary>
  public enum StateTriggerTypeEnum {
    /// <summary>
    /// NotDefined holds 0. Snapshot, State and Timer are seen only when a sender sets them.
    /// </summary>
    [pbr::OriginalName("StateTriggerType_NotDefined")] StateTriggerTypeNotDefined = 0,
    [pbr::OriginalName("StateTriggerType_Snapshot")] StateTriggerTypeSnapshot = 1,
    [pbr::OriginalName("StateTriggerType_State")] StateTriggerTypeState = 2,
    [pbr::OriginalName("StateTriggerType_Timer")] StateTriggerTypeTimer = 3,
  }

  /// <summary>Available StopBitsEnum values</summary>
  public enum StopBitsEnum {
    /// <summary>
    /// None holds 0 and is what an unset field yields. OnePointFive is 3, after Two at 2, so
    /// ordering by the enum's number does not order by stop-bit length. Comparisons such as "at
    /// least one stop bit" need explicit member checks.
    /// </summary>
    [pbr::OriginalName("StopBits_None")] StopBitsNone = 0,
    [pbr::OriginalName("StopBits_One")] StopBitsOne = 1,
    [pbr::OriginalName("StopBits_Two")] StopBitsTwo = 2,
    [pbr::OriginalName("StopBits_OnePointFive")] StopBitsOnePointFive = 3,
  }

  /// <summary>Available StoreTypeEnum values</summary>
  public enum StoreTypeEnum {
    /// <summary>
    /// Undefined holds 0, so an omitted store type stays distinguishable from X509Store (1) and
    /// Directory (2).
    /// </summary>
    [pbr::OriginalName("StoreType_Undefined")] StoreTypeUndefined = 0,
    [pbr::OriginalName("StoreType_X509Store")] StoreTypeX509Store = 1,
    [pbr::OriginalName("StoreType_Directory")] StoreTypeDirectory = 2,
  }

  /// <summary>Available SystemArchitecture values</summary>
  public enum SystemArchitecture {
    /// <summary>
    /// The C# names drop the prefix that OriginalName keeps, so the two text forms differ. ToString
    /// gives "X64", while the schema name is "SystemArchitecture_X64". X86 holds 0 and is the
    /// default for an unset field.
    /// </summary>
    [pbr::OriginalName("SystemArchitecture_X86")] X86 = 0,
    [pbr::OriginalName("SystemArchitecture_X64")] X64 = 1,
  }

  /// <summary>Available ThincApiVersion values</summary>
  public enum ThincApiVersionEnum {
    /// <summary>
    /// unknown
    /// </summary>
    [pbr::OriginalName("ThincApiVersion_Unknown")] ThincApiVersionUnknown = 0,
    /// <summary>
    /// 1.9.1
    /// </summary>
    [pbr::OriginalName("ThincApiVersion__1_9_1")] ThincApiVersion191 = 1,
    /// <summary>
    /// 1.12.1
    /// </summary>
    [pbr::OriginalName("ThincApiVersion__1_12_1")] ThincApiVersion1121 = 2,
    /// <summary>
    /// 1.17.2
    /// </summary>
    [pbr::OriginalName("ThincApiVersion__1_17_2")] ThincApiVersion1172 = 3,
    /// <summary>
    /// 1.18.0
    /// </summary>
    [pbr::OriginalName("ThincApiVersion__1_18_0")] ThincApiVersion1180 = 4,
  }

  /// <summary>Available ToolMonitoringTypeEnum values</summary>
  public enum ToolMonitoringTypeEnum {
    /// <summary>
    /// Disabled holds 0, and the others are the bits 1, 2, 4 and 8, with 3 unused. The enum has no
    /// Flags attribute, so combining ToolLife and NoOfWorkpieces gives 1 | 2 = 3, which matches no
    /// member.
    /// </summary>
    [pbr::OriginalName("ToolMonitoringType_Disabled")] ToolMonitoringTypeDisabled = 0,
    [pbr::OriginalName("ToolMonitoringType_ToolLife")] ToolMonitoringTypeToolLife = 1,
    [pbr::OriginalName("ToolMonitoringType_NoOfWorkpieces")] ToolMonitoringTypeNoOfWorkpieces = 2,
    [pbr::OriginalName("ToolMonitoringType_EdgeWearLimit")] ToolMonitoringTypeEdgeWearLimit = 4,
    [pbr::OriginalName("ToolMonitoringType_TotalOffsetWearLimit")] ToolMonitoringTypeTotalOffsetWearLimit = 8,
  }

  /// <summary>Available ToolStateEnum values</summary>
  public enum ToolStateEnum {
    /// <summary>
    /// Undefined holds 0, and the eight other members are the single bits from 1 to 128. There is
    /// no Flags attribute, so a combined value such as Enabled plus Measured, 2 | 8 = 10, has no
    /// name. An equality test against one member does not match that combined value.
    /// </summary>
    [pbr::OriginalName("ToolState_Undefined")] ToolStateUndefined = 0,
    [pbr::OriginalName("ToolState_ActiveTool")] ToolStateActiveTool = 1,
    [pbr::OriginalName("ToolState_Enabled")] ToolStateEnabled = 2,
    [pbr::OriginalName("ToolState_Disabled")] ToolStateDisabled = 4,
    [pbr::OriginalName("ToolState_Measured")] ToolStateMeasured = 8,
    [pbr::OriginalName("ToolState_PreWarningLimitReached")] ToolStatePreWarningLimitReached = 16,
    [pbr::OriginalName("ToolState_ToolBeingChanged")] ToolStateToolBeingChanged = 32,
    [pbr::OriginalName("ToolState_FixedLocationCoded")] ToolStateFixedLocationCoded = 64,
    [pbr::OriginalName("ToolState_ToolWasInUse")] ToolStateToolWasInUse = 128,
  }

  /// <summary>Available TypeCode values</summary>
  public enum TypeCodeEnum {
    /// <summary>
    /// These numbers match System.TypeCode member for member, including the absence of 17. An
    /// integer cast between the two enums therefore keeps the meaning; for example, String is 18 in
    /// both. Empty holds 0 and is what an unset field decodes to.
    /// </summary>
    [pbr::OriginalName("TypeCode_Empty")] TypeCodeEmpty = 0,
    [pbr::OriginalName("TypeCode_Object")] TypeCodeObject = 1,
    [pbr::OriginalName("TypeCode_DBNull")] TypeCodeDbnull = 2,
    [pbr::OriginalName("TypeCode_Boolean")] TypeCodeBoolean = 3,
    [pbr::OriginalName("TypeCode_Char")] TypeCodeChar = 4,
    [pbr::OriginalName("TypeCode_SByte")] TypeCodeSbyte = 5,
    [pbr::OriginalName("TypeCode_Byte")] TypeCodeByte = 6,
    [pbr::OriginalName("TypeCode_Int16")] TypeCodeInt16 = 7,
    [pbr::OriginalName("TypeCode_UInt16")] TypeCodeUint16 = 8,
    [pbr::OriginalName("TypeCode_Int32")] TypeCodeInt32 = 9,
    [pbr::OriginalName("TypeCode_UInt32")] TypeCodeUint32 = 10,
    [pbr::OriginalName("TypeCode_Int64")] TypeCodeInt64 = 11,
    [pbr::OriginalName("TypeCode_UInt64")] TypeCodeUint64 = 12,
    [pbr::OriginalName("TypeCode_Single")] TypeCodeSingle = 13,
    [pbr::OriginalName("TypeCode_Double")] TypeCodeDouble = 14,
    [pbr::OriginalName("TypeCode_Decimal")] TypeCodeDecimal = 15,
    [pbr::OriginalName("TypeCode_DateTime")] TypeCodeDateTime = 16,
    [pbr::OriginalName("TypeCode_String")] TypeCodeString = 18,
  }

  #endregion

}

#endregion
