using System;

namespace Lanlafen.Aldelin.Host.Base
{
  /// <summary> Should be used on attributes and causes ReSharper not to mark symbols marked with such attributes as unused. </summary>
  [Flags]
  public enum ImplicitUseKindFlags {
    /// <summary>Only entity marked with attribute considered used.</summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

    /// <summary>Indicates implicit access to a member.</summary>
    Access = 1 << 0,

    /// <summary>Indicates implicit assignment to a member.</summary>
    Assign = 1 << 1,

    /// <summary>Indicates implicit instantiation of a type with fixed constructor signature.</summary>
    InstantiatedWithFixedConstructorSignature = 1 << 2,

    /// <summary>Indicates implicit instantiation of a type.</summary>
    InstantiatedNoFixedConstructorSignature = 1 << 3,
  }
}
