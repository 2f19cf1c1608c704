/*
 * Calls a remote SOAP validator service to fetch a hardware license, or to check a license and
 * report the latest version. Each public call builds a fresh HTTP binding and endpoint, opens a
 * client inside a using block, and maps the service reply into a result object. Any exception,
 * whether from the casts, the network or the service, is caught and turned into a result carrying
 * its message, so callers never see it thrown.
 */
using System;
using System.Text;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

using Core;
using Host;
using Messages;
using UpdateCheck;
using VersionCheck;
using Lanlafen.Licensing;
using Lanlafen.Licensing.Manager.LicenseKeyGenerator;
using Lanlafen.Licensing.Validator.Service;

namespace LicenseValidation
{
  public static class LicenseServiceBridge
  {
    private static Binding CreateBinding()
    {
      BasicHttpBinding binding = new BasicHttpBinding();
      binding.Name = Constants.ValidatorServiceBinding;
      // Open and close may take up to 30 seconds and receiving up to 20; a timeout surfaces as an
      // error result through the catch blocks.
      binding.CloseTimeout = new TimeSpan(0, 0, 30);
      binding.OpenTimeout = new TimeSpan(0, 0, 30);
      binding.ReceiveTimeout = new TimeSpan(0, 0, 20);
      binding.AllowCookies = false;
      binding.BypassProxyOnLocal = false;
      binding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
      binding.MaxBufferPoolSize = 524288;
      // Replies over 64 KB are rejected, and they also come back as error results.
      binding.MaxReceivedMessageSize = 65536;
      binding.MessageEncoding = WSMessageEncoding.Text;
      binding.TextEncoding = Encoding.UTF8;
      binding.TransferMode = TransferMode.Buffered;
      binding.UseDefaultWebProxy = true;
      binding.ReaderQuotas = new XmlDictionaryReaderQuotas {
        MaxDepth = 32,
        MaxStringContentLength = 8192,
        MaxArrayLength = 16384,
        MaxBytesPerRead = 4096,
        MaxNameTableCharCount = 16384
      };
      binding.Security.Mode = BasicHttpSecurityMode.None;
      binding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
      binding.Security.Message.AlgorithmSuite = System.ServiceModel.Security.SecurityAlgorithmSuite.Default;
      binding.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None;
      binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
      binding.Security.Transport.Realm = "";

      return binding;
    }

    private static EndpointAddress CreateEndpointAddress()
    {
      return new EndpointAddress(new Uri(Constants.ValidatorServiceAddress));
    }

    public static ValidatedEntry RequestHardwareLicense(object licenseInfo)
    {
      ValidatedEntry result;

      try {
        using (ServiceSoapClient client = new ServiceSoapClient(CreateBinding(), CreateEndpointAddress())) {
          // licenseInfo must be both a LicenseBase and a MachineLicense; any other type throws
          // InvalidCastException, which the catch turns into an entry with an empty license and
          // the message.
          LicenseBase license = (LicenseBase) licenseInfo;
          HardwareLicenseInfo hardwareLicense = client.GetHardwareLicense(
            (string) license.GetName(), (string) license.GetValue(), (string) ((MachineLicense) licenseInfo).GetLabel());
          result = new ValidatedEntry(hardwareLicense.HardwareLicense, hardwareLicense.ErrorText);
        }
      }
      catch (Exception ex) {
        result = new ValidatedEntry(string.Empty, ex.Message);
      }

      return result;
    }

    public static UpdateCheckResult ValidateLicense(object licenseData)
    {
      UpdateCheckResult result;

      try {
        using (ServiceSoapClient client = new ServiceSoapClient(CreateBinding(), CreateEndpointAddress())) {
          LicenseBase license = (LicenseBase) licenseData;
          // One object must supply the name, key value, check time and version, so licenseData is
          // cast to both LicenseBase and VersionInfo.
          VersionInfo versionInfo = (VersionInfo) licenseData;
          ValidationResult validationResult = 
            client.CheckLicense((string) license.GetName(), versionInfo.GetCheckedAt(), (string) versionInfo.Version, (string) license.GetValue());
          bool isValid = validationResult.IsValid;
          result = new UpdateCheckResult(isValid, validationResult.LatestVersion, validationResult.ErrorText);
        }
      }
      catch (Exception ex) {
        // Only this path yields a null validity, which tells a failed call apart from a service
        // answer of false.
        result = new UpdateCheckResult(default(bool?), null, ex.Message);
      }

      return result;
    }
  }
}
