/*
 * Holds string values behind license-checked construction. ValuePairBase validates its license,
 * runs host and instance initialization, then stores the first and second strings. Callers read
 * these through GetFirst and GetSecond, but only the class can set them. ValueHolder derives from
 * the pair and adds a third held string that follows the same pattern. It also has static wrappers
 * for type lookup, license validation and reading the machine name.
 */
namespace Licensing.ValuePairs
{
  using System;
  using System.ComponentModel;
  using System.Runtime.CompilerServices;

  [LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider))]
  public abstract partial class ValuePairBase
  {
    private string firstValue;
    private string secondValue;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetFirst() => firstValue;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetFirst(string value) => firstValue = value;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetSecond() => secondValue;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetSecond(string value) => secondValue = value;

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected ValuePairBase(string first, string second)
    {
      // Validation comes first, so a denied license throws before either value is stored and the
      // caller never receives the object.
      LicenseManager.Validate(typeof(ValuePairBase));
      InitializeHost();
      InitializeInstance(this);
      // Values go through the private setters in order, first then second, and nulls are stored as
      // given.
      SetFirst(first);
      SetSecond(second);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Type TypeOf(RuntimeTypeHandle handle) => Type.GetTypeFromHandle(handle);

    /// <summary>
    /// Throws LicenseException when the type has no granted license; otherwise it returns without a
    /// result.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ValidateLicense(Type type) => LicenseManager.Validate(type);

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void InitializeHost() => App.Core.Placeholder.DoNothing();
  }
}

namespace Licensing.ValueHolders
{
  using System;
  using System.ComponentModel;
  using System.Runtime.CompilerServices;
  using Licensing.ValuePairs;

  [LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider))]
  public partial class ValueHolder : ValuePairBase
  {
    private string heldValue;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetValue() => heldValue;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetValue(string value) => heldValue = value;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Type TypeOf2(RuntimeTypeHandle handle) => Type.GetTypeFromHandle(handle);

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ValidateLicense2(Type type) => LicenseManager.Validate(type);

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void InitializeHost2() => App.Core.Placeholder.DoNothing();

    /// <summary>
    /// Environment.MachineName gives the local computer's NetBIOS name, returned here boxed as
    /// object, and throws InvalidOperationException if the name cannot be read.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetMachineName() => Environment.MachineName;
  }
}
