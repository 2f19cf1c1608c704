using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Lanlafen.Licensing.Validator.Service
{
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[DebuggerStepThrough]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[MessageContract(IsWrapped=false)]
	internal class GetHardwareLicenseExtendedRequest
	{
		[MessageBodyMember(Name="GetHardwareLicenseExtended", Namespace="http://vendor.example/Licensing/v3", Order=0)]
		public Lanlafen.Licensing.Validator.Service.GetHardwareLicenseExtendedRequestBody Body;

		public GetHardwareLicenseExtendedRequest()
		{
		}

		public GetHardwareLicenseExtendedRequest(Lanlafen.Licensing.Validator.Service.GetHardwareLicenseExtendedRequestBody Body)
		{
			this.Body = Body;
		}
	}

	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[DebuggerStepThrough]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[MessageContract(IsWrapped=false)]
	internal class GetHardwareLicenseExtendedResponse
	{
		[MessageBodyMember(Name="GetHardwareLicenseExtendedResponse", Namespace="http://vendor.example/Licensing/v3", Order=0)]
		public Lanlafen.Licensing.Validator.Service.GetHardwareLicenseExtendedResponseBody Body;

		public GetHardwareLicenseExtendedResponse()
		{
		}

		public GetHardwareLicenseExtendedResponse(Lanlafen.Licensing.Validator.Service.GetHardwareLicenseExtendedResponseBody Body)
		{
			this.Body = Body;
		}
	}

	[MessageContract(IsWrapped=false)]
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[DebuggerStepThrough]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	internal class CheckLicenseRequest
	{
		[MessageBodyMember(Name="CheckLicense", Namespace="http://vendor.example/Licensing/v3", Order=0)]
		public Lanlafen.Licensing.Validator.Service.CheckLicenseRequestBody Body;

		public CheckLicenseRequest()
		{
		}

		public CheckLicenseRequest(Lanlafen.Licensing.Validator.Service.CheckLicenseRequestBody Body)
		{
			this.Body = Body;
		}
	}

	[MessageContract(IsWrapped=false)]
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[DebuggerStepThrough]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	internal class CheckLicenseResponse
	{
		[MessageBodyMember(Name="CheckLicenseResponse", Namespace="http://vendor.example/Licensing/v3", Order=0)]
		public Lanlafen.Licensing.Validator.Service.CheckLicenseResponseBody Body;

		public CheckLicenseResponse()
		{
		}

		public CheckLicenseResponse(Lanlafen.Licensing.Validator.Service.CheckLicenseResponseBody Body)
		{
			this.Body = Body;
		}
	}

	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[DebuggerStepThrough]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[DataContract(Namespace="http://vendor.example/Licensing/v3")]
	internal class GetHardwareLicenseExtendedRequestBody
	{
		[DataMember(EmitDefaultValue=false, Order=0)]
		public string license;

		[DataMember(EmitDefaultValue=false, Order=1)]
		public string hardwareId;

		[DataMember(EmitDefaultValue=false, Order=2)]
		public string name;

		[DataMember(EmitDefaultValue=false, Order=3)]
		public string extraInfo;

		public GetHardwareLicenseExtendedRequestBody()
		{
		}

		public GetHardwareLicenseExtendedRequestBody(string license, string hardwareId, string name, string extraInfo)
		{
			this.license = license;
			this.hardwareId = hardwareId;
			this.name = name;
			this.extraInfo = extraInfo;
		}
	}

	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[DebuggerStepThrough]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[DataContract(Namespace="http://vendor.example/Licensing/v3")]
	internal class GetHardwareLicenseExtendedResponseBody
	{
		[DataMember(EmitDefaultValue=false, Order=0)]
		public Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo GetHardwareLicenseExtendedResult;

		public GetHardwareLicenseExtendedResponseBody()
		{
		}

		public GetHardwareLicenseExtendedResponseBody(Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo GetHardwareLicenseExtendedResult)
		{
			this.GetHardwareLicenseExtendedResult = GetHardwareLicenseExtendedResult;
		}
	}

	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[DebuggerStepThrough]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[DataContract(Namespace="http://vendor.example/Licensing/v3")]
	internal class CheckLicenseRequestBody
	{
		[DataMember(EmitDefaultValue=false, Order=0)]
		public string license;

		[DataMember(Order=1)]
		public System.DateTime licenseExpiryDate;

		[DataMember(EmitDefaultValue=false, Order=2)]
		public string version;

		[DataMember(EmitDefaultValue=false, Order=3)]
		public string hardwareId;

		public CheckLicenseRequestBody()
		{
		}

		public CheckLicenseRequestBody(string license, System.DateTime licenseExpiryDate, string version, string hardwareId)
		{
			this.license = license;
			this.licenseExpiryDate = licenseExpiryDate;
			this.version = version;
			this.hardwareId = hardwareId;
		}
	}

	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[DebuggerStepThrough]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[DataContract(Namespace="http://vendor.example/Licensing/v3")]
	internal class CheckLicenseResponseBody
	{
		[DataMember(EmitDefaultValue=false, Order=0)]
		public Lanlafen.Licensing.Validator.Service.ValidationResult CheckLicenseResult;

		public CheckLicenseResponseBody()
		{
		}

		public CheckLicenseResponseBody(Lanlafen.Licensing.Validator.Service.ValidationResult CheckLicenseResult)
		{
			this.CheckLicenseResult = CheckLicenseResult;
		}
	}
}
