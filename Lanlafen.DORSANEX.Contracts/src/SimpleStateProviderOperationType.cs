using System.Runtime.Serialization;


namespace Lanlafen.DORSANEX.Contracts;


/// <summary>
/// Describes type of constraint.
/// </summary>
[DataContract]
public enum SimpleStateProviderOperationType
{

  /// <summary>
  /// OpTpe is not defined.
  /// </summary>
  [EnumMember]
  Undefined,

  /// <summary>
  /// Multiply property by value.
  /// </summary>
  [EnumMember]
  Multiply,

  /// <summary>
  /// Greater then
  /// </summary>
  [EnumMember]
  Greater,

  /// <summary>
  /// Less than.
  /// </summary>
  [EnumMember]
  Less,

  /// <summary>
  /// Equal.
  /// </summary>
  [EnumMember]
  Equal,

  /// <summary>
  /// Greater or equal.
  /// </summary>
  [EnumMember]
  GreaterOrEqual,

  /// <summary>
  /// Less or equal.
  /// </summary>
  [EnumMember]
  LessOrEqual,

  /// <summary>
  /// Constant.
  /// </summary>
  [EnumMember]
  Constant,

  /// <summary>
  /// Abs.
  /// </summary>
  [EnumMember]
  Abs,

  /// <summary>
  /// Absolute greater.
  /// </summary>
  [EnumMember]
  AbsGreater,

  /// <summary>
  /// Round.
  /// </summary>
  [EnumMember]
  Round,

  /// <summary>
  /// Not equal.
  /// </summary>
  [EnumMember]
  NotEqual

}
