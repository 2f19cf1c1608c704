/*
 * Builds error reports whose construction passes the component-model license check. The base
 * constructor validates a license for ErrorReportBase before storing the message key as ErrorText,
 * and HasError reports whether that text is non-empty. CaptionedError extends the base with a
 * caption that callers can read but only the class can set, plus static wrappers for type lookup
 * and license validation.
 */
namespace Licensing.ErrorReports
{
  using System;
  using System.ComponentModel;
  using System.Runtime.CompilerServices;

  [LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider))]
  public abstract partial class ErrorReportBase
  {
    public string ErrorText { get; private set; }

    /// <summary>
    /// True only when ErrorText is neither null nor empty, so a report built with a null or empty
    /// key reports no error.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HasError() => !IsNullOrEmptyText(ErrorText);

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected ErrorReportBase(string messageKeyName)
    {
      // LicenseManager.Validate throws LicenseException when no license is granted, so
      // initialization and the ErrorText assignment run only for a licensed type.
      LicenseManager.Validate(typeof(ErrorReportBase));
      InitializeHost();
      InitializeInstance(this);
      ErrorText = messageKeyName;
    }

    /// <summary>
    /// The cast throws InvalidCastException for a non-string object, while a null object passes
    /// through and counts as empty.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsNullOrEmptyText(object text) => string.IsNullOrEmpty((string)text);

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Type TypeOf(RuntimeTypeHandle handle) => Type.GetTypeFromHandle(handle);

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ValidateLicense(Type type) => LicenseManager.Validate(type);

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void InitializeHost() => App.Core.Placeholder.DoNothing();
  }
}

namespace Licensing.CaptionedErrors
{
  using System;
  using System.ComponentModel;
  using System.Runtime.CompilerServices;
  using Licensing.ErrorReports;

  [LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider))]
  public partial class CaptionedError : ErrorReportBase
  {
    private string caption;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetCaption() => caption;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetCaption(string value) => caption = value;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Type TypeOf3(RuntimeTypeHandle handle) => Type.GetTypeFromHandle(handle);

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ValidateLicense3(Type type) => LicenseManager.Validate(type);

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void InitializeHost3() => App.Core.Placeholder.DoNothing();
  }
}
