/*
 * Holds a product version and a license expiry date for a license source. The LicenseProvider
 * attribute ties this type to ServiceLicenseProvider, so LicenseManager.Validate on this type
 * hands the check to that provider. ValidatorServiceHelper.CheckLicense2 reads both values,
 * through Version and ReadExpiryDate, to build its service call.
 */
using System;
using System.ComponentModel;

namespace LicenseModels
{
  /// <summary>
  /// License details: product version and license expiry date.
  /// </summary>
  [global::System.ComponentModel.LicenseProviderAttribute(typeof(global::LicenseProviders.ServiceLicenseProvider))]
  public class LicenseDetails : global::jfq81QT9X2vMhxcKXa.LicenseSourceBase
  {
    /// <summary>
    /// Stays null until the private setter assigns it; CheckLicense2 sends it to the service as it
    /// is.
    /// </summary>
    private string version;
    /// <summary>
    /// Holds DateTime.MinValue until SetExpiryDate assigns it.
    /// </summary>
    private System.DateTime expiryDate;

    /// <summary>
    /// Gets product version.
    /// </summary>
    public string Version{[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get{
      return this.version;}[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private set{
      // Private, so only this class can change the version.
      this.version = value;}}

    /// <summary>
    /// Gets product license expiry date.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)][global::System.Runtime.CompilerServices.SpecialName] 
    public System.DateTime ReadExpiryDate()
    {
      return this.expiryDate;}[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)][global::System.Runtime.CompilerServices.SpecialName]  private void SetExpiryDate(System.DateTime value)
    {
      this.expiryDate = value;}

    /// <summary>
    /// Turns a runtime type handle into its Type, which ValidateLicenseType accepts.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static System.Type ToType(global::System.RuntimeTypeHandle handle)
    {
      return global::System.Type.GetTypeFromHandle(handle);}[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void ValidateLicenseType(global::System.Type type)
    {
      // LicenseManager.Validate throws LicenseException when no valid license is granted, so
      // failure reaches the caller as an exception, not as a return value.
      global::System.ComponentModel.LicenseManager.Validate(type);}
  }
}
