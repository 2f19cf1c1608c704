using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Lanlafen.Licensing.Validator.Service
{
	[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[DebuggerStepThrough]
	[DataContract(Name="HardwareLicenseInfo", Namespace="http://vendor.example/Licensing/v3")]
	internal class HardwareLicenseInfo
	{
		[DataMember(EmitDefaultValue=false)]
		internal string HardwareLicense;

		[DataMember(EmitDefaultValue=false, Order=1)]
		internal string ErrorText;
	}

	[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[DebuggerStepThrough]
	[DataContract(Name="ValidationResult", Namespace="http://vendor.example/Licensing/v3")]
	internal class ValidationResult
	{
		[DataMember(IsRequired=true)]
		internal bool IsValid;

		[DataMember(EmitDefaultValue=false)]
		internal string LatestVersion;

		[DataMember(EmitDefaultValue=false, Order=2)]
		internal string ErrorText;
	}
}
