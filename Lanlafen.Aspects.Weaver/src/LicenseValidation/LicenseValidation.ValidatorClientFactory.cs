/*
 * Calls a SOAP license service. Each public method builds a fresh client from a fixed
 * BasicHttpBinding and an endpoint taken from configuration, casts its untyped argument to read
 * the call parameters, makes one call and wraps the reply in a result object. The client is
 * disposed in a finally block. Any exception, including a failed cast or a malformed address,
 * becomes the error text of the returned object instead of propagating. No state is shared between
 * calls.
 */
namespace LicenseValidation {
    using System;
    using System.ComponentModel;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using Lanlafen.Licensing.Validator.Service;
    using Licensing.CaptionedErrors;
    using Licensing.ValuePairs;
    using Licensing.ValueHolders;
    using LicenseResults;
    using LicenseVersioning;
    using LicenseProviding;

    /// <summary>
    /// Calls the license validation service.
    /// </summary>
    [LicenseProvider(typeof(ProductLicenseProvider))]
    public static class ValidatorClientFactory {
        private static Binding GetBinding() {
            var httpTransportBinding = new BasicHttpBinding();
            // Caps buffer pooling at 524288 bytes and any single reply at 65536 bytes. A larger
            // reply makes the call throw, and the callers turn that into error text.
            httpTransportBinding.MaxBufferPoolSize = 524288;
            httpTransportBinding.MaxReceivedMessageSize = 65536;
            // Reader quotas bound the XML nesting depth and the string and array lengths of each
            // message; a reply that exceeds them fails the same way.
            httpTransportBinding.ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas() {
                MaxDepth = 32,
                MaxStringContentLength = 8192,
                MaxArrayLength = 16384,
                MaxBytesPerRead = 4096,
                MaxNameTableCharCount = 16384
            };
            httpTransportBinding.Security.Mode = BasicHttpSecurityMode.None;
            httpTransportBinding.Security.Message.AlgorithmSuite =
                System.ServiceModel.Security.SecurityAlgorithmSuite.Default;
            httpTransportBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
            httpTransportBinding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
            httpTransportBinding.Security.Transport.Realm = "";
            httpTransportBinding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
            httpTransportBinding.MessageEncoding = WSMessageEncoding.Text;
            httpTransportBinding.TextEncoding = System.Text.Encoding.UTF8;
            httpTransportBinding.TransferMode = TransferMode.Buffered;
            httpTransportBinding.UseDefaultWebProxy = true;
            httpTransportBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            httpTransportBinding.Name = "ServiceSoap";
            // Opening and closing may each take up to 30 seconds, and ReceiveTimeout is 20
            // seconds; SendTimeout keeps the binding default.
            httpTransportBinding.CloseTimeout = new TimeSpan(0, 0, 30);
            httpTransportBinding.OpenTimeout = new TimeSpan(0, 0, 30);
            httpTransportBinding.ReceiveTimeout = new TimeSpan(0, 0, 20);
            httpTransportBinding.BypassProxyOnLocal = false;
            httpTransportBinding.AllowCookies = false;
            return httpTransportBinding;
        }

        private static EndpointAddress GetEndpointAddress() {
            // The LicenseServiceAddress setting (the host's configuration file) names the service; the
            // built-in address is the fallback.
            string address = System.Configuration.ConfigurationManager.AppSettings["LicenseServiceAddress"];
            // A malformed setting makes new Uri throw. Both callers build the client inside their
            // try block, so the failure comes back as error text.
            return
            new EndpointAddress(new Uri(address ?? "http://validator.lanlafen.net/Service.asmx"),
                new AddressHeader[0]);
        }

        /// <summary>
        /// Expects request to be both a ValuePairBase and a ValueHolder; its first, second and held
        /// values are passed as strings to GetHardwareLicense. Returns the hardware license with
        /// the service's error text, or an empty license with the exception message.
        /// </summary>
        public static CaptionedError RequestHardwareLicense(object request) {
            try {
                var validateReq = new ServiceSoapClient(GetBinding(),
                    GetEndpointAddress());
                try {
                    var result = validateReq.GetHardwareLicense((string)((ValuePairBase)request).GetFirst(),
                        (string)((ValuePairBase)request).GetSecond(), (string)((ValueHolder)request).GetValue());
                    return new CaptionedError(result.HardwareLicense, result.ErrorText);
                }
                finally {
                    // Dispose runs whether the call returns or throws, and an exception from
                    // Dispose itself is also caught below.
                    if (validateReq != null)
                        ((IDisposable)validateReq).Dispose();
                }
            }
            catch(Exception ex) {
                return new CaptionedError(string.Empty, ex.Message);
            }
        }

        /// <summary>
        /// Expects a LicenseInfo. Its first pair value, expiry date, version and second pair value
        /// are sent to CheckLicense in that order.
        /// </summary>
        public static LicenseCheckResult ValidateLicense(object license) {
            try {
                var validateReq = new ServiceSoapClient(GetBinding(),
                    GetEndpointAddress());
                try {
                    var result = validateReq.CheckLicense((string)((ValuePairBase)license).GetFirst(),
                        ((LicenseInfo)license).GetExpiryDate(), ((LicenseInfo)license).Version,
                        (string)((ValuePairBase)license).GetSecond());
                    return new LicenseCheckResult(result.IsValid, result.LatestVersion, result.ErrorText);
                }
                finally {
                    if (validateReq != null)
                        ((IDisposable)validateReq).Dispose();
                }
            }
            catch (Exception ex) {
                // Null validity and null version mark that no service answer was obtained, and
                // ex.Message keeps the reason.
                return new LicenseCheckResult(null, null, ex.Message);
            }
        }
    }
}
