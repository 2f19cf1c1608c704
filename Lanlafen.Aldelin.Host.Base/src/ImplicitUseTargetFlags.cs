using System;

namespace Lanlafen.Aldelin.Host.Base
{
  /// <summary> Specify what is considered to be used implicitly when marked with an implicit use attribute. </summary>
  [Flags]
  public enum ImplicitUseTargetFlags {
    /// <summary> Entity marked with attribute is considered used. </summary>
    Default = Itself,

    /// <summary> Entity marked with attribute is considered used. </summary>
    Itself = 1 << 0,

    /// <summary> Members of entity marked with attribute are considered used. </summary>
    Members = 1 << 1,

    /// <summary> Entity marked with attribute and all its members considered used. </summary>
    WithMembers = Itself | Members,
  }
}
