/*
 * Holds the same identity constants, with identical values, as the class in the Metadata
 * namespace. Both copies must be edited together, or code reading one will disagree with the
 * other.
 */
namespace Versioning {
    internal static class ProductMetadata {
        
        public const string ProductName = "DataObjects.Net";
        
        public const string CompanyName = "Lanlafen LLC";
        
        public const string CopyrightNotice = "© 2003-2012 Lanlafen LLC";
        
        public const string VersionDescription = "4.5.3, Net35-Release, b5e7c0fb8ea6:2012-07-02";
        
        public const string AssemblyVersion = "4.5.0.0";
        
        public const string FileVersion = "4.5.3.242";
        
        public const string BuildConfiguration = "Net35-Release";
    }
}
