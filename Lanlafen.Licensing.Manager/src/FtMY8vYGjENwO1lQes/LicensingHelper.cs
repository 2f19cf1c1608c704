/*
 * Calls a SOAP licensing service over a basic HTTP binding, either to get a hardware license or to
 * check an existing license, and wraps each reply in a result object. Each public call builds a
 * new binding and endpoint and opens a ServiceSoapClient. It reads its inputs from the object
 * passed in by casting it to the model types, and it disposes the client in a finally block. Any
 * exception, from building the binding to disposing the client, is caught and turned into a result
 * that carries the exception message. The small internal methods take Object arguments and cast
 * them to the concrete WCF or model type, so passing the wrong type throws InvalidCastException
 * inside those guarded calls.
 */
using System;
using System.Text;
using System.ServiceModel;
using System.Windows.Forms;

namespace FtMY8vYGjENwO1lQes
{
  public static class LicensingHelper
  {
    /// <summary>
    /// Builds a new BasicHttpBinding on every call, so no binding state is shared between requests;
    /// each setter below writes straight into this one instance.
    /// </summary>
    private static System.ServiceModel.Channels.Binding CreateBinding()
    {
      BasicHttpBinding ap = new BasicHttpBinding();
      SetBindingName(ap, Native.Interop.IntegrityGuard.DecodeStringTable(3402));
      // Open and close are each capped at 30 seconds and ReceiveTimeout at 20 seconds; a timeout
      // raised during a public call ends up in that call's catch block.
      SetCloseTimeout(ap, new System.TimeSpan(0, 0, 30));
      SetOpenTimeout(ap, new System.TimeSpan(0, 0, 30));
      SetReceiveTimeout(ap, new System.TimeSpan(0, 0, 20));
      SetAllowCookies(ap, false);
      SetBypassProxyOnLocal(ap, false);
      SetHostNameComparisonMode(ap, System.ServiceModel.HostNameComparisonMode.StrongWildcard);
      // With Buffered transfer the whole reply is held in memory, and a reply over 65536 bytes (64
      // KB) is rejected; the 524288-byte (512 KB) pool bounds the buffers kept for reuse.
      SetMaxBufferPoolSize(ap, 524288L);
      SetMaxReceivedMessageSize(ap, 65536L);
      SetMessageEncoding(ap, System.ServiceModel.WSMessageEncoding.Text);
      SetTextEncoding(ap, GetUtf8Encoding());
      SetTransferMode(ap, System.ServiceModel.TransferMode.Buffered);
      SetUseDefaultWebProxy(ap, true);

      // These quotas cap the XML of each reply: nesting deeper than 32 elements, a string over
      // 8192 characters or an array over 16384 items makes the read fail, and the public caller
      // turns that failure into an error result.
      System.Xml.XmlDictionaryReaderQuotas quotas = new System.Xml.XmlDictionaryReaderQuotas();
      SetMaxDepth(quotas, 32);
      SetMaxStringContentLength(quotas, 8192);
      SetMaxArrayLength(quotas, 16384);
      SetMaxBytesPerRead(quotas, 4096);
      SetMaxNameTableCharCount(quotas, 16384);
      SetReaderQuotas(ap, quotas);

      // With Mode None, no message or transport security is applied; the credential and algorithm
      // settings that follow take effect only under a mode that uses them.
      SetSecurityMode(GetSecurity(ap), System.ServiceModel.BasicHttpSecurityMode.None);
      SetMessageClientCredentialType(GetMessageSecurity(GetSecurity(ap)), System.ServiceModel.BasicHttpMessageCredentialType.UserName);
      SetAlgorithmSuite(GetMessageSecurity(GetSecurity(ap)), GetDefaultAlgorithmSuite());
      SetHttpClientCredentialType(GetTransportSecurity(GetSecurity(ap)), System.ServiceModel.HttpClientCredentialType.None);
      SetProxyCredentialType(GetTransportSecurity(GetSecurity(ap)), System.ServiceModel.HttpProxyCredentialType.None);
      SetRealm(GetTransportSecurity(GetSecurity(ap)), "");
      return ap;
    }

    /// <summary>
    /// The URI comes from DecodeStringTable(3440) on every call; a malformed value makes the Uri
    /// constructor throw, and the public methods catch that because they build the address inside
    /// their try blocks.
    /// </summary>
    private static System.ServiceModel.EndpointAddress CreateEndpointAddress()
    {
      return new System.ServiceModel.EndpointAddress(new System.Uri(Native.Interop.IntegrityGuard.DecodeStringTable(3440)), new System.ServiceModel.Channels.AddressHeader[0]);
    }

    /// <summary>
    /// Asks the service for a hardware license. e must work both as ModelBase (its title and
    /// description are sent first and second) and as Diagnostics2.ClientRequest (its client name is
    /// sent third). On success the result holds the returned license and error text; on any
    /// exception it holds an empty license and the exception message.
    /// </summary>
    public static LicenseResults.LicenseResult RequestLicense(Object e)
    {
      LicenseResults.LicenseResult result = default(LicenseResults.LicenseResult);
      try
      {
        // The client is created inside the outer try, so a failure while building the binding, the
        // endpoint or the client also becomes an error result instead of propagating.
        Lanlafen.Licensing.Validator.Service.ServiceSoapClient o = new Lanlafen.Licensing.Validator.Service.ServiceSoapClient((System.ServiceModel.Channels.Binding)GetBinding(), (System.ServiceModel.EndpointAddress)GetEndpointAddress());
        try
        {
          Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo p = (Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo)FetchHardwareLicense(o, ReadProductCode(e), ReadLicenseKey(e), ReadClientName(e));
          result = new LicenseResults.LicenseResult((String)ReadHardwareLicense(p), (String)ReadErrorText(p));
        }
        finally
        {
          // Disposal runs even when the call or a cast throws; an exception thrown by Dispose
          // itself is caught by the outer handler.
          if (o != null)
          {
            DisposeClient(o);
          }
        }
      }
      catch (Exception exception)
      {
        result = new LicenseResults.LicenseResult(String.Empty, (String)ReadExceptionMessage(exception));
      }
      return result;
    }

    /// <summary>
    /// Checks a license with the server. e is read as ModelBase for its title and description, and
    /// as LicenseDetail for its expiry date and version.
    /// </summary>
    public static EQOwQ7RwaxSpEufGvx.ValidationOutcome ValidateLicense(Object e)
    {
      EQOwQ7RwaxSpEufGvx.ValidationOutcome result = default(EQOwQ7RwaxSpEufGvx.ValidationOutcome);
      try
      {
        Lanlafen.Licensing.Validator.Service.ServiceSoapClient o = new Lanlafen.Licensing.Validator.Service.ServiceSoapClient((System.ServiceModel.Channels.Binding)GetBinding(), (System.ServiceModel.EndpointAddress)GetEndpointAddress());
        try
        {
          Lanlafen.Licensing.Validator.Service.ValidationResult p = (Lanlafen.Licensing.Validator.Service.ValidationResult)CheckLicenseOnServer(o, ReadProductCode(e), ReadExpiryDate(e), ReadVersion(e), ReadLicenseKey(e));
          // A successful call always gives a non-null IsValid, so callers can tell a server answer
          // apart from a failure.
          result = new EQOwQ7RwaxSpEufGvx.ValidationOutcome(new System.Nullable<bool>(ReadIsValid(p)), (String)ReadLatestVersion(p), (String)ReadValidationError(p));
        }
        finally
        {
          if (o != null)
          {
            DisposeClient(o);
          }
        }
      }
      catch (Exception exception)
      {
        // An empty Nullable and a null latest version mark that no answer was obtained; for
        // example, a timeout gives IsValid null, LatestVersion null and the timeout's message as
        // the error text.
        result = new EQOwQ7RwaxSpEufGvx.ValidationOutcome(default(System.Nullable<bool>), null, (String)ReadExceptionMessage(exception));
      }
      return result;
    }

    internal static void SetBindingName(Object e, Object o)
    {
      ((System.ServiceModel.Channels.Binding)e).Name = (System.String)o;
    }

    internal static void SetCloseTimeout(Object e, System.TimeSpan o)
    {
      ((System.ServiceModel.Channels.Binding)e).CloseTimeout = o;
    }

    internal static void SetOpenTimeout(Object e, System.TimeSpan o)
    {
      ((System.ServiceModel.Channels.Binding)e).OpenTimeout = o;
    }

    internal static void SetReceiveTimeout(Object e, System.TimeSpan o)
    {
      ((System.ServiceModel.Channels.Binding)e).ReceiveTimeout = o;
    }

    internal static void SetAllowCookies(Object e, Boolean o)
    {
      ((System.ServiceModel.BasicHttpBinding)e).AllowCookies = o;
    }

    internal static void SetBypassProxyOnLocal(Object e, Boolean o)
    {
      ((System.ServiceModel.BasicHttpBinding)e).BypassProxyOnLocal = o;
    }

    internal static void SetHostNameComparisonMode(Object e, System.ServiceModel.HostNameComparisonMode o)
    {
      ((System.ServiceModel.BasicHttpBinding)e).HostNameComparisonMode = o;
    }

    internal static void SetMaxBufferPoolSize(Object e, Int64 o)
    {
      ((System.ServiceModel.BasicHttpBinding)e).MaxBufferPoolSize = o;
    }

    internal static void SetMaxReceivedMessageSize(Object e, Int64 o)
    {
      ((System.ServiceModel.BasicHttpBinding)e).MaxReceivedMessageSize = o;
    }

    internal static void SetMessageEncoding(Object e, System.ServiceModel.WSMessageEncoding o)
    {
      ((System.ServiceModel.BasicHttpBinding)e).MessageEncoding = o;
    }

    /// <summary>
    /// Supplies UTF-8 for the binding's TextEncoding, so message text is written and read as UTF-8.
    /// </summary>
    internal static Object GetUtf8Encoding()
    {
      return System.Text.Encoding.UTF8;
    }

    internal static void SetTextEncoding(Object e, Object o)
    {
      ((System.ServiceModel.BasicHttpBinding)e).TextEncoding = (System.Text.Encoding)o;
    }

    internal static void SetTransferMode(Object e, System.ServiceModel.TransferMode o)
    {
      ((System.ServiceModel.BasicHttpBinding)e).TransferMode = o;
    }

    internal static void SetUseDefaultWebProxy(Object e, Boolean o)
    {
      ((System.ServiceModel.BasicHttpBinding)e).UseDefaultWebProxy = o;
    }

    internal static void SetMaxDepth(Object e, Int32 o)
    {
      ((System.Xml.XmlDictionaryReaderQuotas)e).MaxDepth = o;
    }

    internal static void SetMaxStringContentLength(Object e, Int32 o)
    {
      ((System.Xml.XmlDictionaryReaderQuotas)e).MaxStringContentLength = o;
    }

    internal static void SetMaxArrayLength(Object e, Int32 o)
    {
      ((System.Xml.XmlDictionaryReaderQuotas)e).MaxArrayLength = o;
    }

    internal static void SetMaxBytesPerRead(Object e, Int32 o)
    {
      ((System.Xml.XmlDictionaryReaderQuotas)e).MaxBytesPerRead = o;
    }

    internal static void SetMaxNameTableCharCount(Object e, Int32 o)
    {
      ((System.Xml.XmlDictionaryReaderQuotas)e).MaxNameTableCharCount = o;
    }

    internal static void SetReaderQuotas(Object e, Object o)
    {
      ((System.ServiceModel.BasicHttpBinding)e).ReaderQuotas = (System.Xml.XmlDictionaryReaderQuotas)o;
    }

    /// <summary>
    /// Returns the binding's own Security object, which is why the setters applied to the result
    /// change the binding in place.
    /// </summary>
    internal static Object GetSecurity(Object e)
    {
      return ((System.ServiceModel.BasicHttpBinding)e).Security;
    }

    internal static void SetSecurityMode(Object e, System.ServiceModel.BasicHttpSecurityMode o)
    {
      ((System.ServiceModel.BasicHttpSecurity)e).Mode = o;
    }

    internal static Object GetMessageSecurity(Object e)
    {
      return ((System.ServiceModel.BasicHttpSecurity)e).Message;
    }

    internal static void SetMessageClientCredentialType(Object e, System.ServiceModel.BasicHttpMessageCredentialType o)
    {
      ((System.ServiceModel.BasicHttpMessageSecurity)e).ClientCredentialType = o;
    }

    internal static Object GetDefaultAlgorithmSuite()
    {
      return System.ServiceModel.Security.SecurityAlgorithmSuite.Default;
    }

    internal static void SetAlgorithmSuite(Object e, Object o)
    {
      ((System.ServiceModel.BasicHttpMessageSecurity)e).AlgorithmSuite = (System.ServiceModel.Security.SecurityAlgorithmSuite)o;
    }

    internal static Object GetTransportSecurity(Object e)
    {
      return ((System.ServiceModel.BasicHttpSecurity)e).Transport;
    }

    internal static void SetHttpClientCredentialType(Object e, System.ServiceModel.HttpClientCredentialType o)
    {
      ((System.ServiceModel.HttpTransportSecurity)e).ClientCredentialType = o;
    }

    internal static void SetProxyCredentialType(Object e, System.ServiceModel.HttpProxyCredentialType o)
    {
      ((System.ServiceModel.HttpTransportSecurity)e).ProxyCredentialType = o;
    }

    internal static void SetRealm(Object e, Object o)
    {
      ((System.ServiceModel.HttpTransportSecurity)e).Realm = (System.String)o;
    }

    /// <summary>
    /// Each call returns a newly built binding, so every client gets its own instance.
    /// </summary>
    internal static Object GetBinding()
    {
      return CreateBinding();
    }

    internal static Object GetEndpointAddress()
    {
      return CreateEndpointAddress();
    }

    /// <summary>
    /// The model's title is what both service calls receive in their product code position.
    /// </summary>
    internal static Object ReadProductCode(Object e)
    {
      return ((W0imavCnCdvnixcbUt.ModelBase)e).GetTitle();
    }

    /// <summary>
    /// The model's description is passed where both service calls take the license key.
    /// </summary>
    internal static Object ReadLicenseKey(Object e)
    {
      return ((W0imavCnCdvnixcbUt.ModelBase)e).GetDescription();
    }

    internal static Object ReadClientName(Object e)
    {
      return ((Diagnostics2.ClientRequest)e).GetClientName();
    }

    internal static Object FetchHardwareLicense(Object e, Object productCode, Object licenseKey, Object clientName)
    {
      return ((Lanlafen.Licensing.Validator.Service.ServiceSoapClient)e).GetHardwareLicense((System.String)productCode, (System.String)licenseKey, (System.String)clientName);
    }

    internal static Object ReadHardwareLicense(Object e)
    {
      return ((Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo)e).HardwareLicense;
    }

    internal static Object ReadErrorText(Object e)
    {
      return ((Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo)e).ErrorText;
    }

    /// <summary>
    /// Disposes through IDisposable, which for the client also closes its channel.
    /// </summary>
    internal static void DisposeClient(Object e)
    {
      ((global::System.IDisposable)e).Dispose();
    }

    internal static Object ReadExceptionMessage(Object e)
    {
      return ((System.Exception)e).Message;
    }

    internal static System.DateTime ReadExpiryDate(Object e)
    {
      return ((LicenseDetails.LicenseDetail)e).GetExpiryDate();
    }

    internal static Object ReadVersion(Object e)
    {
      return ((LicenseDetails.LicenseDetail)e).Version;
    }

    /// <summary>
    /// The argument order is title, expiry date, version, then description, matching the positions
    /// CheckLicense takes.
    /// </summary>
    internal static Object CheckLicenseOnServer(Object e, Object productCode, System.DateTime licenseExpiryDate, Object version, Object licenseKey)
    {
      return ((Lanlafen.Licensing.Validator.Service.ServiceSoapClient)e).CheckLicense((System.String)productCode, licenseExpiryDate, (System.String)version, (System.String)licenseKey);
    }

    internal static Boolean ReadIsValid(Object e)
    {
      return ((Lanlafen.Licensing.Validator.Service.ValidationResult)e).IsValid;
    }

    internal static Object ReadLatestVersion(Object e)
    {
      return ((Lanlafen.Licensing.Validator.Service.ValidationResult)e).LatestVersion;
    }

    internal static Object ReadValidationError(Object e)
    {
      return ((Lanlafen.Licensing.Validator.Service.ValidationResult)e).ErrorText;
    }
  }
}
