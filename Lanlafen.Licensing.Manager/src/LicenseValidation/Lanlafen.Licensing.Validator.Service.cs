/*
 * Builds a SOAP client for the license validation service and wraps two remote operations so that
 * any failure comes back as an error result instead of an exception. Each public call makes a new
 * binding and endpoint address through GetBinding and GetEndpointAddress, opens a
 * ServiceSoapClient in a using block, and maps the service reply onto a local result type. Every
 * step runs inside the try, so bad casts of the object argument, a malformed address, quota
 * overruns and network errors all end in the catch and come back as error text. No state is kept
 * between calls.
 */
namespace LicenseValidation {
    
    
    /// <summary>
    /// Сlass containing methods for working with Lanlafen.Licensing.Validator.Service.
    /// </summary>
    public static class LicenseServiceHelper {

        /// <summary>
        /// Method creates a binding instance.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]     
        [System.Runtime.CompilerServices.SpecialName]
        private static global::System.ServiceModel.Channels.Binding CreateBinding() {
            System.ServiceModel.BasicHttpBinding binding = default(System.ServiceModel.BasicHttpBinding);
            binding = new System.ServiceModel.BasicHttpBinding();
            // The buffer pool is 512 KiB and replies are capped at 64 KiB, so a larger reply
            // throws inside the caller's try and comes back as error text.
            binding.MaxBufferPoolSize = ((long)(524288));
            binding.MaxReceivedMessageSize = ((long)(65536));
            binding.AllowCookies = false;
            binding.BypassProxyOnLocal = false;
            binding.HostNameComparisonMode = System.ServiceModel.HostNameComparisonMode.StrongWildcard;
            binding.MessageEncoding = global::System.ServiceModel.WSMessageEncoding.Text;
            binding.TextEncoding = System.Text.Encoding.UTF8;
            binding.TransferMode = System.ServiceModel.TransferMode.Buffered;
            binding.UseDefaultWebProxy = true;
            // A fresh quota object replaces the defaults: nesting depth 32, strings up to 8192
            // characters, arrays and name tables up to 16384, and reads of 4096 bytes.
            binding.ReaderQuotas = new global::System.Xml.XmlDictionaryReaderQuotas();
            binding.ReaderQuotas.MaxDepth = (32);
            binding.ReaderQuotas.MaxStringContentLength = (8192);
            binding.ReaderQuotas.MaxArrayLength = (16384);
            binding.ReaderQuotas.MaxBytesPerRead = (4096);
            binding.ReaderQuotas.MaxNameTableCharCount = (16384);
            // With security mode None, messages go over plain HTTP, and the message and transport
            // credential settings below do not come into play for this binding.
            binding.Security.Mode = global::System.ServiceModel.BasicHttpSecurityMode.None;
            binding.Security.Message.ClientCredentialType = global::System.ServiceModel.BasicHttpMessageCredentialType.UserName;
            binding.Security.Message.AlgorithmSuite = System.ServiceModel.Security.SecurityAlgorithmSuite.Default;
            binding.Security.Transport.ClientCredentialType = global::System.ServiceModel.HttpClientCredentialType.None;
            binding.Security.Transport.ProxyCredentialType = global::System.ServiceModel.HttpProxyCredentialType.None;
            binding.Security.Transport.Realm = "";
            // The binding name is read from the shared string table at run time.
            binding.Name = global::ResourceStrings.StringTable.oKmsK9LhMR(4880);
            // Open and close wait up to 30 seconds and receive waits up to 20. SendTimeout is not
            // set here, so it keeps the binding default.
            binding.CloseTimeout = new global::System.TimeSpan(0, 0, 30);
            binding.OpenTimeout = new global::System.TimeSpan(0, 0, 30);
            binding.ReceiveTimeout = new global::System.TimeSpan(0, 0, 20);
            return binding;
        }
        
        /// <summary>
        /// Method creates an endpoint address.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]     
        [System.Runtime.CompilerServices.SpecialName]
        private static global::System.ServiceModel.EndpointAddress CreateEndpointAddress() {
            // The LicenseServiceAddress setting (App.config) names the service; the built-in address is the fallback.
            string address = global::System.Configuration.ConfigurationManager.AppSettings["LicenseServiceAddress"];
            // AppSettings returns null only when the key is absent, so an empty setting does not
            // reach the fallback, and new Uri throws on it. That exception is raised while the
            // client is being built inside the caller's try.
            return new System.ServiceModel.EndpointAddress(new System.Uri(address ?? global::ResourceStrings.StringTable.oKmsK9LhMR(4918)), new System.ServiceModel.Channels.AddressHeader[0]);
        }
        
        /// <summary>
        /// Call GetHardwareLicense operation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static global::ErrorReporting.ValidationError2 RequestHardwareLicense(object report) {
            // The service operations return this contract type. It starts as default and is always
            // assigned on one of the two branches below before it is read.
            Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo licenseInfo = default(Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo);
            try {
                using (Lanlafen.Licensing.Validator.Service.ServiceSoapClient client = new Lanlafen.Licensing.Validator.Service.ServiceSoapClient(((System.ServiceModel.Channels.Binding)(LicenseValidation.LicenseServiceHelper.GetBinding())), ((System.ServiceModel.EndpointAddress)(LicenseValidation.LicenseServiceHelper.GetEndpointAddress())))) {
                    // The report must be a MachineReport, or the cast throws and the catch returns
                    // the exception message. A non-empty summary selects the extended operation,
                    // which also sends the summary. A null or empty summary uses the
                    // three-argument operation.
                    if(!global::System.String.IsNullOrEmpty(((global::Diagnostics.MachineReport)(report)).ReadSummary())) {
                        licenseInfo = ((Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo)(client.GetHardwareLicenseExtended(((global::AfASD5l6t76Nbw2IAj.ReportBase)(report)).BdO00RMAhg(), ((global::AfASD5l6t76Nbw2IAj.ReportBase)(report)).HardwareId, ((global::Diagnostics.MachineReport)(report)).ReadTitle(), ((global::Diagnostics.MachineReport)(report)).ReadSummary())));
                    }
                    else {
                        licenseInfo = ((Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo)(client.GetHardwareLicense(((global::AfASD5l6t76Nbw2IAj.ReportBase)(report)).BdO00RMAhg(), ((global::AfASD5l6t76Nbw2IAj.ReportBase)(report)).HardwareId, ((global::Diagnostics.MachineReport)(report)).ReadTitle())));
                    }
                    // If the service returns a null reply, the dereference throws, and the catch
                    // turns that into error text.
                    return new global::ErrorReporting.ValidationError2(licenseInfo.HardwareLicense, licenseInfo.ErrorText);
                }
            }
            catch (global::System.Exception ex) {
                // A failure result always carries an empty license string and the exception
                // message.
                return new global::ErrorReporting.ValidationError2(string.Empty, ex.Message);
            }
        }
        
        /// <summary>
        /// Call CheckLicense operation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static global::ValidationModels.LicenseValidationResult CheckLicenseValidity(object versionInfo) {
            try {
                using (Lanlafen.Licensing.Validator.Service.ServiceSoapClient client = new Lanlafen.Licensing.Validator.Service.ServiceSoapClient(((System.ServiceModel.Channels.Binding)(LicenseValidation.LicenseServiceHelper.GetBinding())), ((System.ServiceModel.EndpointAddress)(LicenseValidation.LicenseServiceHelper.GetEndpointAddress())))) {
                    // The one argument is cast to both ReportBase and LicenseVersionInfo.
                    // LicenseVersionInfo derives from ReportBase, so a single LicenseVersionInfo
                    // satisfies both casts.
                    Lanlafen.Licensing.Validator.Service.ValidationResult result = (Lanlafen.Licensing.Validator.Service.ValidationResult)(client.CheckLicense(((global::AfASD5l6t76Nbw2IAj.ReportBase)(versionInfo)).BdO00RMAhg(), ((global::Versioning.LicenseVersionInfo)(versionInfo)).GetExpiryDate(), ((global::Versioning.LicenseVersionInfo)(versionInfo)).Version, ((global::AfASD5l6t76Nbw2IAj.ReportBase)(versionInfo)).HardwareId));
                    // IsValid is widened to bool? so that the failure path below can use null.
                    return new global::ValidationModels.LicenseValidationResult(((bool?)(result.IsValid)), result.LatestVersion, result.ErrorText);
                }
            }
            catch (global::System.Exception ex) {
                // A null IsValid means the check never got an answer, which is distinct from the
                // service reporting false.
                return new global::ValidationModels.LicenseValidationResult(default(System.Nullable<bool>), null, ex.Message);
            }
        }

        /// <summary>
        /// Returns the binding typed as object, and callers cast it back. Each call builds a new
        /// binding.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]        
        internal static object GetBinding() {
            return ((object)(LicenseValidation.LicenseServiceHelper.CreateBinding()));
        }

        /// <summary>
        /// Returns the endpoint address typed as object, and callers cast it back. The
        /// configuration is read again on every call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]        
        internal static object GetEndpointAddress() {
            return ((object)(LicenseValidation.LicenseServiceHelper.CreateEndpointAddress()));
        }
    }
}
