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
	internal class GetHardwareLicenseRequest
	{
		[MessageBodyMember(Name="GetHardwareLicense", Namespace="http://vendor.example/Licensing/v3", Order=0)]
		public Lanlafen.Licensing.Validator.Service.GetHardwareLicenseRequestBody Body;

		public GetHardwareLicenseRequest()
		{
		}

		public GetHardwareLicenseRequest(Lanlafen.Licensing.Validator.Service.GetHardwareLicenseRequestBody Body)
		{
			this.Body = Body;
		}
	}

	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[DebuggerStepThrough]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[MessageContract(IsWrapped=false)]
	internal class GetHardwareLicenseResponse
	{
		[MessageBodyMember(Name="GetHardwareLicenseResponse", Namespace="http://vendor.example/Licensing/v3", Order=0)]
		public Lanlafen.Licensing.Validator.Service.GetHardwareLicenseResponseBody Body;

		public GetHardwareLicenseResponse()
		{
		}

		public GetHardwareLicenseResponse(Lanlafen.Licensing.Validator.Service.GetHardwareLicenseResponseBody Body)
		{
			this.Body = Body;
		}
	}

	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[DebuggerStepThrough]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[DataContract(Namespace="http://vendor.example/Licensing/v3")]
	internal class GetHardwareLicenseRequestBody
	{
		[DataMember(EmitDefaultValue=false, Order=0)]
		public string license;

		[DataMember(EmitDefaultValue=false, Order=1)]
		public string hardwareId;

		[DataMember(EmitDefaultValue=false, Order=2)]
		public string name;
	}

	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[DebuggerStepThrough]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[DataContract(Namespace="http://vendor.example/Licensing/v3")]
	internal class GetHardwareLicenseResponseBody
	{
		[DataMember(EmitDefaultValue=false, Order=0)]
		public Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo GetHardwareLicenseResult;
	}
}
