/*
 * Holds product and build identity as compile-time string constants. Because they are const, each
 * value is copied into every caller at compile time, so an edit only reaches callers once they are
 * rebuilt.
 */
namespace BuildInfo
{
    // ReSharper disable InconsistentNaming
    internal static class ProductMetadata
    {
        public const string ProductName = "DataObjects.Net";
        public const string CompanyName = "Sample Vendor Ltd";
        public const string Copyright = "© 2003-2015 Sample Vendor Ltd";
        public const string FullVersion = "4.6.9, Net35-Release, bfffdbc70fb5:2015-07-03";
        public const string AssemblyVersion = "4.6.0.0";
        public const string FileVersion = "4.6.9.2763";
        /// <summary>
        /// Holds literal placeholder text rather than an actual key token.
        /// </summary>
        public const string PublicKeyTokenPlaceholder = "${PublicKeyToken}";
        public const string BuildConfiguration = "Net35-Release";
    }
}
