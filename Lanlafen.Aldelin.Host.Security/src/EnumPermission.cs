using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
  /// <summary>
  /// Permission that has an enum value.
  /// </summary>
  public sealed class EnumPermission : PermissionBase, IPermissionValueProvider<string>
  {
    /// <summary>
    /// Gets stored string representation of the enum value.
    /// </summary>
    [Field]
    public string TextValue { get; internal set; }

    /// <summary>
    /// Gets enum type full name.
    /// </summary>
    [Field]
    public string EnumTypeName { get; internal set; }

    /// <summary>
    /// <see cref="IPermissionValueProvider{V}"/> implementation.
    /// Gets parsed enum value from <see cref="TextValue"/>.
    /// </summary>
    public object Value
    {
      get {
        // Type.GetType resolves only a name it can find; a bare full name without an assembly may
        // not resolve outside the calling assembly or core library, and that null makes Enum.Parse
        // throw. Parsing is case-sensitive, so TextValue must match a member name exactly.
        return Enum.Parse(Type.GetType(EnumTypeName), TextValue);
      }
    }

    #region IPermissionValueProvider<string> members

    /// <summary>
    /// The string view reads and writes TextValue directly with no check against EnumTypeName, so a
    /// mismatched name is stored and fails only when Value is read.
    /// </summary>
    string IPermissionValueProvider<string>.Value
    {
      get {
        return TextValue;
      }
      set {
        TextValue = value;
      }
    }
    
    #endregion

    /// <param name="pid">Permission system name.</param>
    /// <param name="name">Permission name.</param>
    /// <param name="defaultTextValue">Default text value.</param>
    /// <param name="typeName">Enum type full name.</param>
    /// <param name="group">Permission group.</param>
    /// <exception cref="ArgumentNullException"><paramref name="defaultTextValue"/> or 
    /// <paramref name="typeName"/> is <see langword="null"/></exception>
    public EnumPermission(string pid, string name, string defaultTextValue, string typeName, PermissionGroup group)
      : base(pid, name, group)
    {
      // Empty strings are refused as well as null, although the exception type names only null.
      if (string.IsNullOrEmpty(defaultTextValue))
        throw new ArgumentNullException("defaultTextValue");

      if (string.IsNullOrEmpty(typeName))
        throw new ArgumentNullException("typeName");

      // Neither value is checked against each other here; a bad pairing shows up only when Value
      // is parsed.
      TextValue = defaultTextValue;
      EnumTypeName = typeName;
    }

  }
}
