using System.Reflection;
using System.Runtime.CompilerServices;
using BuildInfo;

// The licence code reads the file version as the version it reports (LicenseManager2.AppVersion).
[assembly: AssemblyProduct(ProductMetadata.ProductName)]
[assembly: AssemblyCompany(ProductMetadata.CompanyName)]
[assembly: AssemblyCopyright(ProductMetadata.Copyright)]
[assembly: AssemblyVersion(ProductMetadata.AssemblyVersion)]
[assembly: AssemblyFileVersion(ProductMetadata.FileVersion)]
[assembly: AssemblyInformationalVersion(ProductMetadata.FullVersion)]

// The tests read the window's strings and start the task mode (Launcher.RunTask) on its pipe.
[assembly: InternalsVisibleTo("LicenseManager.Tests")]
