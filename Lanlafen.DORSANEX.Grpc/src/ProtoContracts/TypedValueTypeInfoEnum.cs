#pragma warning disable 1591

#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {

  #region Enums
  /// <summary>
  /// Values 1 through 15 name single values and 16 through 30 the matching arrays in the same
  /// order, so an array code is its element code plus 15: Int 6 pairs with IntArray 21, and
  /// TimeSpan 15 with TimeSpanArray 30. Object at 0 has no array counterpart, and it is also what
  /// an unset proto3 field reads as.
  /// </summary>
  public enum TypedValueTypeInfoEnum {
    [pbr::OriginalName("TypedValueTypeInfo_Object")] TypedValueTypeInfoObject = 0,
    [pbr::OriginalName("TypedValueTypeInfo_Boolean")] TypedValueTypeInfoBoolean = 1,
    [pbr::OriginalName("TypedValueTypeInfo_Byte")] TypedValueTypeInfoByte = 2,
    [pbr::OriginalName("TypedValueTypeInfo_Sbyte")] TypedValueTypeInfoSbyte = 3,
    [pbr::OriginalName("TypedValueTypeInfo_Short")] TypedValueTypeInfoShort = 4,
    [pbr::OriginalName("TypedValueTypeInfo_Ushort")] TypedValueTypeInfoUshort = 5,
    [pbr::OriginalName("TypedValueTypeInfo_Int")] TypedValueTypeInfoInt = 6,
    [pbr::OriginalName("TypedValueTypeInfo_Uint")] TypedValueTypeInfoUint = 7,
    [pbr::OriginalName("TypedValueTypeInfo_Long")] TypedValueTypeInfoLong = 8,
    [pbr::OriginalName("TypedValueTypeInfo_Ulong")] TypedValueTypeInfoUlong = 9,
    [pbr::OriginalName("TypedValueTypeInfo_Float")] TypedValueTypeInfoFloat = 10,
    [pbr::OriginalName("TypedValueTypeInfo_Double")] TypedValueTypeInfoDouble = 11,
    [pbr::OriginalName("TypedValueTypeInfo_Decimal")] TypedValueTypeInfoDecimal = 12,
    [pbr::OriginalName("TypedValueTypeInfo_String")] TypedValueTypeInfoString = 13,
    [pbr::OriginalName("TypedValueTypeInfo_DateTime")] TypedValueTypeInfoDateTime = 14,
    [pbr::OriginalName("TypedValueTypeInfo_TimeSpan")] TypedValueTypeInfoTimeSpan = 15,
    [pbr::OriginalName("TypedValueTypeInfo_BooleanArray")] TypedValueTypeInfoBooleanArray = 16,
    [pbr::OriginalName("TypedValueTypeInfo_ByteArray")] TypedValueTypeInfoByteArray = 17,
    [pbr::OriginalName("TypedValueTypeInfo_SbyteArray")] TypedValueTypeInfoSbyteArray = 18,
    [pbr::OriginalName("TypedValueTypeInfo_ShortArray")] TypedValueTypeInfoShortArray = 19,
    [pbr::OriginalName("TypedValueTypeInfo_UshortArray")] TypedValueTypeInfoUshortArray = 20,
    [pbr::OriginalName("TypedValueTypeInfo_IntArray")] TypedValueTypeInfoIntArray = 21,
    [pbr::OriginalName("TypedValueTypeInfo_UintArray")] TypedValueTypeInfoUintArray = 22,
    [pbr::OriginalName("TypedValueTypeInfo_LongArray")] TypedValueTypeInfoLongArray = 23,
    [pbr::OriginalName("TypedValueTypeInfo_UlongArray")] TypedValueTypeInfoUlongArray = 24,
    [pbr::OriginalName("TypedValueTypeInfo_FloatArray")] TypedValueTypeInfoFloatArray = 25,
    [pbr::OriginalName("TypedValueTypeInfo_DoubleArray")] TypedValueTypeInfoDoubleArray = 26,
    [pbr::OriginalName("TypedValueTypeInfo_DecimalArray")] TypedValueTypeInfoDecimalArray = 27,
    [pbr::OriginalName("TypedValueTypeInfo_StringArray")] TypedValueTypeInfoStringArray = 28,
    [pbr::OriginalName("TypedValueTypeInfo_DateTimeArray")] TypedValueTypeInfoDateTimeArray = 29,
    [pbr::OriginalName("TypedValueTypeInfo_TimeSpanArray")] TypedValueTypeInfoTimeSpanArray = 30,
  }

  /// <summary>
  /// Undefined sits at 0, the proto3 default, so a message whose status was never set reads as
  /// Undefined rather than Valid. The numbers must stay fixed, because peers exchange the integers,
  /// not the names.
  /// </summary>
  public enum ValidationStatusEnum {
    [pbr::OriginalName("ValidationStatus_Undefined")] ValidationStatusUndefined = 0,
    [pbr::OriginalName("ValidationStatus_Valid")] ValidationStatusValid = 1,
    [pbr::OriginalName("ValidationStatus_Warning")] ValidationStatusWarning = 2,
    [pbr::OriginalName("ValidationStatus_Invalid")] ValidationStatusInvalid = 3,
  }

  /// <summary>
  /// Undefinded and Spindel match the schema spelling kept in OriginalName. Renaming them in C#
  /// alone leaves the wire and JSON names unchanged, while renumbering a member breaks any peer
  /// still sending the old number. Undefinded at 0 is what an unset snapshot type decodes to.
  /// </summary>
  public enum VirtualDriverSnapshotTypeEnum {
    [pbr::OriginalName("VirtualDriverSnapshotType_Undefinded")] VirtualDriverSnapshotTypeUndefinded = 0,
    [pbr::OriginalName("VirtualDriverSnapshotType_Main")] VirtualDriverSnapshotTypeMain = 1,
    [pbr::OriginalName("VirtualDriverSnapshotType_ProcessingProgram")] VirtualDriverSnapshotTypeProcessingProgram = 2,
    [pbr::OriginalName("VirtualDriverSnapshotType_Spindel")] VirtualDriverSnapshotTypeSpindel = 3,
    [pbr::OriginalName("VirtualDriverSnapshotType_Axis")] VirtualDriverSnapshotTypeAxis = 4,
    [pbr::OriginalName("VirtualDriverSnapshotType_Message")] VirtualDriverSnapshotTypeMessage = 5,
    [pbr::OriginalName("VirtualDriverSnapshotType_MachineStatistics")] VirtualDriverSnapshotTypeMachineStatistics = 6,
    [pbr::OriginalName("VirtualDriverSnapshotType_Magazine")] VirtualDriverSnapshotTypeMagazine = 7,
  }

  #endregion

}

#endregion Designer generated code
