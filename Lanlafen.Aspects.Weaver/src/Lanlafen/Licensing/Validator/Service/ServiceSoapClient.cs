/*
 * Wraps a SOAP license service in a WCF client that cannot be constructed without a license. Every
 * constructor first lets ClientBase set up the endpoint. It then asks the .NET LicenseManager to
 * validate this class against its attributed provider, and then calls
 * Bootstrap.Initializer.WarmUp. Each of the three operations has a pair of methods. A public one
 * packs plain arguments into a request message with a Body, and an explicit ServiceSoap
 * implementation sends that message over base.Channel. The public method reaches the explicit one
 * through an interface cast and returns only the result field of the reply body.
 */
namespace Lanlafen.Licensing.Validator.Service {
        /// <summary>
        /// LicenseManager.Validate, called from every constructor, reads this attribute to find the
        /// provider that grants or refuses a license for this class.
        /// </summary>
        [global::System.ComponentModel.LicenseProviderAttribute(typeof(global::LicenseProviders.ServiceLicenseProvider))]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        internal class ServiceSoapClient : global::System.ServiceModel.ClientBase<ServiceSoap>, ServiceSoap {
            
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ServiceSoapClient() {
                // The base constructor has already run, so the endpoint is configured before
                // validation. LicenseManager.Validate throws LicenseException when no license is
                // granted, which makes this constructor throw and skips the warm-up below.
                ValidateLicense(ResolveTypeFromHandle(typeof(ServiceSoapClient).TypeHandle));
                // Runs only after validation has returned, so any client a caller holds has passed
                // both steps.
                EnsureLicensingInitialized();
            }

            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ServiceSoapClient(string endpointConfigurationName) : 
                    base(endpointConfigurationName) {
                // Same validate-then-warm-up order as the parameterless constructor, after
                // ClientBase has loaded the named endpoint configuration.
                ValidateLicense(ResolveTypeFromHandle(typeof(ServiceSoapClient).TypeHandle));
                EnsureLicensingInitialized();
            }
            
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                    base(endpointConfigurationName, remoteAddress) {
                // Validation happens after the base constructor has applied the configuration name
                // and the address string.
                ValidateLicense(ResolveTypeFromHandle(typeof(ServiceSoapClient).TypeHandle));
                EnsureLicensingInitialized();
            }
            
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ServiceSoapClient(string endpointConfigurationName, global::System.ServiceModel.EndpointAddress remoteAddress) : 
                    base(endpointConfigurationName, remoteAddress) {
                // Same order again; here the remote address arrives already parsed as an
                // EndpointAddress.
                ValidateLicense(ResolveTypeFromHandle(typeof(ServiceSoapClient).TypeHandle));
                EnsureLicensingInitialized();
            }
            
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ServiceSoapClient(global::System.ServiceModel.Channels.Binding binding, global::System.ServiceModel.EndpointAddress remoteAddress) : 
                    base(binding, remoteAddress) {
                // With an explicit binding, no configuration file is involved, but the license
                // check still runs.
                ValidateLicense(ResolveTypeFromHandle(typeof(ServiceSoapClient).TypeHandle));
                EnsureLicensingInitialized();
            }
            
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            global::Lanlafen.Licensing.Validator.Service.GetHardwareLicenseResponse global::Lanlafen.Licensing.Validator.Service.ServiceSoap.GetHardwareLicense(global::Lanlafen.Licensing.Validator.Service.GetHardwareLicenseRequest request) {
                // Sends the whole message through the channel ClientBase built for the endpoint.
                // The public overload below reaches this method only through an interface cast.
                return base.Channel.GetHardwareLicense(request);
            }
            
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public global::Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo GetHardwareLicense(string license, string hardwareId, string name) {
                // Wraps the three plain arguments in the shape the contract expects: a request
                // object whose Body carries the named fields.
                global::Lanlafen.Licensing.Validator.Service.GetHardwareLicenseRequest inValue = new global::Lanlafen.Licensing.Validator.Service.GetHardwareLicenseRequest();
                inValue.Body = new global::Lanlafen.Licensing.Validator.Service.GetHardwareLicenseRequestBody();
                inValue.Body.license = license;
                inValue.Body.hardwareId = hardwareId;
                inValue.Body.name = name;
                // The cast is needed because the message-level method is an explicit interface
                // implementation, callable only through ServiceSoap.
                global::Lanlafen.Licensing.Validator.Service.GetHardwareLicenseResponse retVal = ((global::Lanlafen.Licensing.Validator.Service.ServiceSoap)(this)).GetHardwareLicense(inValue);
                // Only the result field of the reply body is returned; the rest of the response
                // wrapper is dropped.
                return retVal.Body.GetHardwareLicenseResult;
            }
            
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            global::Lanlafen.Licensing.Validator.Service.GetHardwareLicenseExtendedResponse global::Lanlafen.Licensing.Validator.Service.ServiceSoap.GetHardwareLicenseExtended(global::Lanlafen.Licensing.Validator.Service.GetHardwareLicenseExtendedRequest request) {
                return base.Channel.GetHardwareLicenseExtended(request);
            }
            
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public global::Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo GetHardwareLicenseExtended(string license, string hardwareId, string name, string extraInfo) {
                // Same pattern as GetHardwareLicense, with extraInfo added as a fourth body field.
                global::Lanlafen.Licensing.Validator.Service.GetHardwareLicenseExtendedRequest inValue = new global::Lanlafen.Licensing.Validator.Service.GetHardwareLicenseExtendedRequest();
                inValue.Body = new global::Lanlafen.Licensing.Validator.Service.GetHardwareLicenseExtendedRequestBody();
                inValue.Body.license = license;
                inValue.Body.hardwareId = hardwareId;
                inValue.Body.name = name;
                inValue.Body.extraInfo = extraInfo;
                // Goes through the explicit implementation above, which forwards the request to
                // base.Channel.
                global::Lanlafen.Licensing.Validator.Service.GetHardwareLicenseExtendedResponse retVal = ((global::Lanlafen.Licensing.Validator.Service.ServiceSoap)(this)).GetHardwareLicenseExtended(inValue);
                // Unwraps the reply to a HardwareLicenseInfo, the same result type as the
                // non-extended call.
                return retVal.Body.GetHardwareLicenseExtendedResult;
            }
            
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            global::Lanlafen.Licensing.Validator.Service.CheckLicenseResponse global::Lanlafen.Licensing.Validator.Service.ServiceSoap.CheckLicense(global::Lanlafen.Licensing.Validator.Service.CheckLicenseRequest request) {
                return base.Channel.CheckLicense(request);
            }
            
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public global::Lanlafen.Licensing.Validator.Service.ValidationResult CheckLicense(string license, System.DateTime licenseExpiryDate, string version, string hardwareId) {
                // Builds the message from the key, expiry date, version and hardware id. The reply
                // is a ValidationResult, not the HardwareLicenseInfo the other two operations
                // return.
                global::Lanlafen.Licensing.Validator.Service.CheckLicenseRequest inValue = new global::Lanlafen.Licensing.Validator.Service.CheckLicenseRequest();
                inValue.Body = new global::Lanlafen.Licensing.Validator.Service.CheckLicenseRequestBody();
                inValue.Body.license = license;
                inValue.Body.licenseExpiryDate = licenseExpiryDate;
                inValue.Body.version = version;
                inValue.Body.hardwareId = hardwareId;
                global::Lanlafen.Licensing.Validator.Service.CheckLicenseResponse retVal = ((global::Lanlafen.Licensing.Validator.Service.ServiceSoap)(this)).CheckLicense(inValue);
                // Returns just the body's CheckLicenseResult.
                return retVal.Body.CheckLicenseResult;
            }

            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static System.Type ResolveTypeFromHandle(System.RuntimeTypeHandle handle) {
                // Turns the handle from typeof(...).TypeHandle back into the Type that
                // LicenseManager.Validate needs.
                return System.Type.GetTypeFromHandle(handle);
            }

            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void ValidateLicense(System.Type type) {
                // Returns nothing, so a refused license shows up only as the LicenseException this
                // call throws.
                System.ComponentModel.LicenseManager.Validate(type);
            }

            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void EnsureLicensingInitialized() {
                // Shared by every constructor and always called after validation has returned.
                global::Bootstrap.Initializer.WarmUp();
            }
        }}
