using System.Reflection;
using BuildInfo;

// The licence code reads the file version as the version it reports (LicenseManager2.AppVersion).
[assembly: AssemblyProduct(ProductMetadata.ProductName)]
[assembly: AssemblyCompany(ProductMetadata.CompanyName)]
[assembly: AssemblyCopyright(ProductMetadata.Copyright)]
[assembly: AssemblyVersion(ProductMetadata.AssemblyVersion)]
[assembly: AssemblyFileVersion(ProductMetadata.FileVersion)]
[assembly: AssemblyInformationalVersion(ProductMetadata.FullVersion)]
