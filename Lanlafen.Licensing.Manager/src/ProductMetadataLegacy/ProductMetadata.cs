using System.ServiceModel;
using License;
namespace ProductMetadataLegacy
{
	internal static class ProductInfoLegacy
	{
		public const string BuildVersion = "4.6.8.2368";
		public const string FullVersionString = "4.6.8, Net35-Release, 4fc9c0c3338a:2014-08-01";
		public const string CompanyName = "Lanlafen LLC";
		public const string ProductName = "DataObjects.Net";
		public const string Copyright = "© 2003-2014 Lanlafen LLC";
		public const string BuildConfiguration = "Net35-Release";
		public const string AssemblyVersion = "4.6.0.0";
	}
}
namespace ProductMetadata
{
	internal static class ProductInfo
	{
		public const string AssemblyVersion = "4.6.0.0";
		public const string ProductName = "DataObjects.Net";
		public const string BuildConfiguration = "Net35-Release";
		public const string CompanyName = "Lanlafen LLC";
		public const string FullVersionString = "4.6.8, Net35-Release, 4fc9c0c3338a:2014-08-01";
		public const string Copyright = "© 2003-2014 Lanlafen LLC";
		public const string BuildVersion = "4.6.8.2368";
	}
}
namespace License
{
	internal enum EvaluationType
	{
		Trial_Days,
		Runtime_Minutes
	}
}
namespace Lanlafen.Licensing.Validator.Service
{
	[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[ServiceContract(Namespace = "http://vendor.example/Licensing/v3", ConfigurationName = "Service.ServiceSoap")]
	internal interface ServiceSoap
	{
		[OperationContract(Action = "http://vendor.example/Licensing/v3/GetHardwareLicense", ReplyAction = "*")]
		GetHardwareLicenseResponse GetHardwareLicense(GetHardwareLicenseRequest request);
		[OperationContract(Action = "http://vendor.example/Licensing/v3/CheckLicense", ReplyAction = "*")]
		CheckLicenseResponse CheckLicense(CheckLicenseRequest request);
	}
}
