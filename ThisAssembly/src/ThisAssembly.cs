/*
 * Holds string constants naming the product, its versions, public key token and build
 * configuration; because they are const, each value is compiled directly into any code that reads
 * it.
 */
#region Using directives

using System;
using System.Diagnostics.CodeAnalysis;

#endregion

internal static class ThisAssembly
{
  public const string ProductName = "DataObjects.Net";
  public const string ProductCompany = "Lanlafen LLC";
  public const string ProductCopyright = "© 2003-2016 Lanlafen LLC";
  public const string ProductVersion = "5.0.8, Net40-Release, 6c67500d76d2:2016-02-15";

  public const string Version = "5.0.0.0";
  public const string FileVersion = "5.0.8.1635";
  public const string PublicKeyToken = "93a6c53d77a5296c";
  public const string Configuration = "Net40-Release";
}
