/*
 * Calls a license validator SOAP service. Each request builds a new BasicHttpBinding and endpoint
 * address, opens a ServiceSoapClient over them, makes one service call and copies the reply into a
 * result object. RequestHardwareLicense asks for a hardware license and picks the extended
 * operation when the source has a license key. CheckLicense2 sends a LicenseDetails for
 * validation. Every member access goes through an internal static helper that casts its object
 * argument to the real type, so a wrong argument type shows up only at run time as an
 * InvalidCastException. Both public methods dispose the client on every path and turn any
 * exception into a result that carries the exception message.
 */
using System;
using System.ServiceModel;
using System.Xml;
using Lanlafen.Licensing.Validator.Service;

namespace LicenseValidation
{
  /// <summary>
  /// Client helpers for the license validator service.
  /// </summary>
  [global::System.ComponentModel.LicenseProviderAttribute(typeof(global::LicenseProviders.ServiceLicenseProvider))]
  public static class ValidatorServiceHelper
  {
    /// <summary>
    /// Builds a new binding with fixed limits and security mode None. Nothing is cached, so changes
    /// here take effect on the next request.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] [global::System.Runtime.CompilerServices.SpecialName] 
    private static global::System.ServiceModel.Channels.Binding CreateBinding()
    {
      global::System.ServiceModel.BasicHttpBinding basicHttpBinding;
      basicHttpBinding = (new global::System.ServiceModel.BasicHttpBinding());
      // The binding name is read from the resource string table by index rather than written as a
      // literal.
      SetBindingName(basicHttpBinding, global::StringTable.ResourceStrings.GetString(2054));
      // Opening and closing the channel may each take at most 30 seconds.
      SetCloseTimeout(basicHttpBinding, new global::System.TimeSpan(0, 0, 30));
      SetOpenTimeout(basicHttpBinding, new global::System.TimeSpan(0, 0, 30));
      // A reply that takes longer than 20 seconds fails the call with a timeout exception, which
      // the public methods report as error text.
      SetReceiveTimeout(basicHttpBinding, new global::System.TimeSpan(0, 0, 20));
      // The binding does not keep cookies, so no cookie state is carried from one message to the
      // next.
      SetAllowCookies(basicHttpBinding, false);
      // Local addresses still go through the proxy, because bypassing is turned off.
      SetBypassProxyOnLocal(basicHttpBinding, false);
      SetHostNameComparisonMode(basicHttpBinding, global::System.ServiceModel.HostNameComparisonMode.StrongWildcard);
      // 0x00080000 is 524,288 bytes (512 KiB) of pooled buffer memory.
      SetMaxBufferPoolSize(basicHttpBinding, 0x00080000);
      // 0x00010000 is 65,536 bytes (64 KiB). A larger reply is rejected with an exception, which
      // the public methods return as error text.
      SetMaxReceivedMessageSize(basicHttpBinding, 0x00010000);
      // Messages are text SOAP encoded as UTF-8. GetUtf8Encoding hands Encoding.UTF8 over as an
      // object, and SetTextEncoding casts it back.
      SetMessageEncoding(basicHttpBinding, global::System.ServiceModel.WSMessageEncoding.Text);
      SetTextEncoding(basicHttpBinding, GetUtf8Encoding());
      // Buffered mode holds each whole message in memory, and the 64 KiB receive limit above caps
      // its size.
      SetTransferMode(basicHttpBinding, global::System.ServiceModel.TransferMode.Buffered);
      SetUseDefaultWebProxy(basicHttpBinding, true);
      global::System.Xml.XmlDictionaryReaderQuotas readerQuotas;
      // A separate quotas object is filled in and then assigned, so it replaces the binding's
      // reader quotas as a whole.
      readerQuotas = (new global::System.Xml.XmlDictionaryReaderQuotas());
      // The reader limits are nesting depth 32, strings up to 8,192 characters, arrays up to
      // 16,384 elements, 4,096 bytes per read and 16,384 name-table characters. A reply beyond any
      // of these fails to deserialize and comes back as error text.
      SetMaxDepth(readerQuotas, 32);
      SetMaxStringContentLength(readerQuotas, 8192);
      SetMaxArrayLength(readerQuotas, 16384);
      SetMaxBytesPerRead(readerQuotas, 4096);
      SetMaxNameTableCharCount(readerQuotas, 16384);
      SetReaderQuotas(basicHttpBinding, readerQuotas);
      // With mode None, neither message nor transport security is applied. The credential type,
      // algorithm suite and realm set below take effect only if this mode is changed.
      SetSecurityMode(GetSecurity(basicHttpBinding), global::System.ServiceModel.BasicHttpSecurityMode.None);
      // Each step reads Security from the binding again and writes through the object it returns,
      // so the settings end up on the binding itself.
      SetMessageClientCredentialType(GetMessageSecurity(GetSecurity(basicHttpBinding)), global::System.ServiceModel.BasicHttpMessageCredentialType.UserName);
      SetAlgorithmSuite(GetMessageSecurity(GetSecurity(basicHttpBinding)), GetDefaultAlgorithmSuite());
      SetTransportClientCredentialType(GetTransportSecurity(GetSecurity(basicHttpBinding)), global::System.ServiceModel.HttpClientCredentialType.None);
      SetProxyCredentialType(GetTransportSecurity(GetSecurity(basicHttpBinding)), global::System.ServiceModel.HttpProxyCredentialType.None);
      // The transport realm is set to an empty string.
      SetRealm(GetTransportSecurity(GetSecurity(basicHttpBinding)), "");
      return basicHttpBinding;
    }
    /// <summary>
    /// Builds the service address from a URI read from the resource string table, with no address
    /// headers. If that string is not a valid absolute URI, new Uri throws UriFormatException, and
    /// the public methods catch it.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] [global::System.Runtime.CompilerServices.SpecialName] 
    private static global::System.ServiceModel.EndpointAddress CreateEndpointAddress()
    {
      return new global::System.ServiceModel.EndpointAddress(new global::System.Uri(global::StringTable.ResourceStrings.GetString(2092)), new global::System.ServiceModel.Channels.AddressHeader[0]);
    }
    /// <summary>
    /// Obtains hardware license info.
    /// </summary>
    /// <param name="data">The license source describing product, client, hardware and license key.</param>
    /// <returns>Retrieved license info (hardware license and error text).</returns>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    public static global::NPy8Xsk6r4Ca39o8Tm.LicenseResult RequestHardwareLicense(object data)
    {
      // Assigned on exactly one path, either from the service reply or in the catch block, so the
      // method always returns a result.
      global::NPy8Xsk6r4Ca39o8Tm.LicenseResult result;
      try
      {
        global::Lanlafen.Licensing.Validator.Service.ServiceSoapClient serviceSoapClient;
        // A new client is created for each call. If building the binding, the address or the
        // client throws, control goes straight to the outer catch.
        serviceSoapClient = (new global::Lanlafen.Licensing.Validator.Service.ServiceSoapClient((global::System.ServiceModel.Channels.Binding)(GetBinding()), (global::System.ServiceModel.EndpointAddress)(GetEndpointAddress())));
        try
        {
          object response;
          // A null or empty license key selects the three-argument operation. Any other key
          // selects the extended operation, which also sends the key. GetLicenseKey runs a second
          // time on the extended path, so the source is asked for its key twice.
          if (IsLicenseKeyEmpty(GetLicenseKey(data)))
          {
            response = CallHardwareLicense(serviceSoapClient, GetProductName(data), GetClientName(data), GetHardwareId(data));
          }
          else
          {
            response = CallHardwareLicenseExtended(serviceSoapClient, GetProductName(data), GetClientName(data), GetHardwareId(data), GetLicenseKey(data));
          }
          global::Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo hardwareLicenseInfo;
          // The helpers return object, so the reply is cast back to HardwareLicenseInfo. A reply
          // of any other type throws here and becomes an error result.
          hardwareLicenseInfo = ((global::Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo)(response));
          // The result carries the hardware license text first and the service's error text
          // second, both copied from the reply.
          result = new global::NPy8Xsk6r4Ca39o8Tm.LicenseResult((string)(GetHardwareLicenseKey(hardwareLicenseInfo)), (string)(GetHardwareErrorText(hardwareLicenseInfo)));
        }
        finally
        {
          // Disposal runs whether the call succeeded or threw. An exception thrown by Dispose
          // itself also reaches the catch below and becomes the reported message.
          if (serviceSoapClient!=null)
          {
            DisposeClient(serviceSoapClient);
          }
        }
      }
      catch (global::System.Exception ex)
      {
        // Any failure, from parsing the address to the SOAP call or disposal, gives an empty
        // hardware license and the exception message as error text, so callers need no try block.
        result = new global::NPy8Xsk6r4Ca39o8Tm.LicenseResult(string.Empty, (string)(GetExceptionMessage(ex)));
      }
      return result;
    }
    /// <summary>
    /// Check whether license is valid.
    /// </summary>
    /// <param name="data">The license details describing product, client, version and expiry date.</param>
    /// <returns>
    /// The validation result; its validity flag is null if the service could not be reached.
    /// </returns>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    public static global::dltwltVtJ2ygX7otqj.LicenseResult CheckLicense2(object data)
    {
      // Assigned either from the service reply or in the catch block, never left unset.
      global::dltwltVtJ2ygX7otqj.LicenseResult result;
      try
      {
        global::Lanlafen.Licensing.Validator.Service.ServiceSoapClient serviceSoapClient;
        // Each validation builds its own binding, address and client, just as
        // RequestHardwareLicense does.
        serviceSoapClient = (new global::Lanlafen.Licensing.Validator.Service.ServiceSoapClient((global::System.ServiceModel.Channels.Binding)(GetBinding()), (global::System.ServiceModel.EndpointAddress)(GetEndpointAddress())));
        try
        {
          global::Lanlafen.Licensing.Validator.Service.ValidationResult validationResult;
          // Arguments go to the service in this order: product name, expiry date, version, client
          // name. GetExpiryDate and GetVersion cast data to LicenseDetails, so any other source
          // type throws InvalidCastException and comes back as an error result.
          validationResult = ((global::Lanlafen.Licensing.Validator.Service.ValidationResult)(CallCheckLicense(serviceSoapClient, GetProductName(data), GetExpiryDate(data), GetVersion(data), GetClientName(data))));
          // When the service answers, the validity flag is never null; it holds the reply's true
          // or false, along with the latest version and error text from the reply.
          result = new global::dltwltVtJ2ygX7otqj.LicenseResult(new System.Nullable<bool>(ReadIsValid(validationResult)), (string)(GetLatestVersion(validationResult)), (string)(GetValidationErrorText(validationResult)));
        }
        finally
        {
          // The client is disposed on both the success path and the exception path before the
          // catch runs.
          if (serviceSoapClient!=null)
          {
            DisposeClient(serviceSoapClient);
          }
        }
      }
      catch (global::System.Exception ex)
      {
        // On failure the flag and the latest version are both null and the error text is the
        // exception message. Callers can therefore tell a failed call apart from a reply that says
        // the license is invalid.
        result = new global::dltwltVtJ2ygX7otqj.LicenseResult(default(System.Nullable<bool>), null, (string)(GetExceptionMessage(ex)));
      }
      return result;
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.Channels.Binding.Name"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetBindingName(object instance, object value)
    {
      ((global::System.ServiceModel.Channels.Binding)(instance)).Name = (value)!=null ? ((string)(value)) : ((string)(null));
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.Channels.Binding.CloseTimeout"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetCloseTimeout(object instance, global::System.TimeSpan value)
    {
      ((global::System.ServiceModel.Channels.Binding)(instance)).CloseTimeout = value;
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.Channels.Binding.OpenTimeout"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetOpenTimeout(object instance, global::System.TimeSpan value)
    {
      ((global::System.ServiceModel.Channels.Binding)(instance)).OpenTimeout = value;
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.Channels.Binding.ReceiveTimeout"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetReceiveTimeout(object instance, global::System.TimeSpan value)
    {
      ((global::System.ServiceModel.Channels.Binding)(instance)).ReceiveTimeout = value;
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.BasicHttpBinding.AllowCookies"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetAllowCookies(object instance, bool value)
    {
      ((global::System.ServiceModel.BasicHttpBinding)(instance)).AllowCookies = value;
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.BasicHttpBinding.BypassProxyOnLocal"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetBypassProxyOnLocal(object instance, bool value)
    {
      ((global::System.ServiceModel.BasicHttpBinding)(instance)).BypassProxyOnLocal = value;
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.BasicHttpBinding.HostNameComparisonMode"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetHostNameComparisonMode(object instance, global::System.ServiceModel.HostNameComparisonMode value)
    {
      ((global::System.ServiceModel.BasicHttpBinding)(instance)).HostNameComparisonMode = value;
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.BasicHttpBinding.MaxBufferPoolSize"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetMaxBufferPoolSize(object instance, long value)
    {
      ((global::System.ServiceModel.BasicHttpBinding)(instance)).MaxBufferPoolSize = value;
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.BasicHttpBinding.MaxReceivedMessageSize"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetMaxReceivedMessageSize(object instance, long value)
    {
      ((global::System.ServiceModel.BasicHttpBinding)(instance)).MaxReceivedMessageSize = value;
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.BasicHttpBinding.MessageEncoding"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetMessageEncoding(object instance, global::System.ServiceModel.WSMessageEncoding value)
    {
      ((global::System.ServiceModel.BasicHttpBinding)(instance)).MessageEncoding = value;
    }
    /// <summary>
    /// Gets <see cref="P:System.Text.Encoding.UTF8"/>.
    /// </summary>
    /// <returns>The object to retrieve.</returns>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object GetUtf8Encoding()
    {
      // Encoding.UTF8 is a shared static instance; it is returned as an object so it fits
      // SetTextEncoding's object parameter.
      return global::System.Text.Encoding.UTF8;
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.BasicHttpBinding.TextEncoding"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetTextEncoding(object instance, object value)
    {
      ((global::System.ServiceModel.BasicHttpBinding)(instance)).TextEncoding = (value)!=null ? ((global::System.Text.Encoding)(value)) : ((global::System.Text.Encoding)(null));
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.BasicHttpBinding.TransferMode"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetTransferMode(object instance, global::System.ServiceModel.TransferMode value)
    {
      ((global::System.ServiceModel.BasicHttpBinding)(instance)).TransferMode = value;
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.BasicHttpBinding.UseDefaultWebProxy"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetUseDefaultWebProxy(object instance, bool value)
    {
      ((global::System.ServiceModel.BasicHttpBinding)(instance)).UseDefaultWebProxy = value;
    }
    /// <summary>Sets <see cref="P:System.Xml.XmlDictionaryReaderQuotas.MaxDepth"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetMaxDepth(object instance, int value)
    {
      ((global::System.Xml.XmlDictionaryReaderQuotas)(instance)).MaxDepth = value;
    }
    /// <summary>Sets <see cref="P:System.Xml.XmlDictionaryReaderQuotas.MaxStringContentLength"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetMaxStringContentLength(object instance, int value)
    {
      ((global::System.Xml.XmlDictionaryReaderQuotas)(instance)).MaxStringContentLength = value;
    }
    /// <summary>Sets <see cref="P:System.Xml.XmlDictionaryReaderQuotas.MaxArrayLength"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetMaxArrayLength(object instance, int value)
    {
      ((global::System.Xml.XmlDictionaryReaderQuotas)(instance)).MaxArrayLength = value;
    }
    /// <summary>Sets <see cref="P:System.Xml.XmlDictionaryReaderQuotas.MaxBytesPerRead"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetMaxBytesPerRead(object instance, int value)
    {
      ((global::System.Xml.XmlDictionaryReaderQuotas)(instance)).MaxBytesPerRead = value;
    }
    /// <summary>Sets <see cref="P:System.Xml.XmlDictionaryReaderQuotas.MaxNameTableCharCount"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetMaxNameTableCharCount(object instance, int value)
    {
      ((global::System.Xml.XmlDictionaryReaderQuotas)(instance)).MaxNameTableCharCount = value;
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.BasicHttpBinding.ReaderQuotas"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetReaderQuotas(object instance, object value)
    {
      ((global::System.ServiceModel.BasicHttpBinding)(instance)).ReaderQuotas = (value)!=null ? ((global::System.Xml.XmlDictionaryReaderQuotas)(value)) : ((global::System.Xml.XmlDictionaryReaderQuotas)(null));
    }
    /// <summary>
    /// Gets <see cref="P:System.ServiceModel.BasicHttpBinding.Security"/>.
    /// </summary>
    /// <returns>The object to retrieve.</returns>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object GetSecurity(object instance)
    {
      // Returns the binding's own security settings object, so values written through it change
      // the binding.
      return ((global::System.ServiceModel.BasicHttpBinding)(instance)).Security;
    }
    /// <summary>
    /// Sets <see cref="P:System.ServiceModel.BasicHttpSecurity.Mode"/> to <paramref name="value"/>.
    /// </summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetSecurityMode(object instance, global::System.ServiceModel.BasicHttpSecurityMode value)
    {
      ((global::System.ServiceModel.BasicHttpSecurity)(instance)).Mode = value;
    }
    /// <summary>
    /// Gets <see cref="P:System.ServiceModel.BasicHttpSecurity.Message"/>.
    /// </summary>
    /// <returns>The object to retrieve.</returns>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object GetMessageSecurity(object instance)
    {
      // The message-level settings inside the security object; they apply only when the security
      // mode uses message security.
      return ((global::System.ServiceModel.BasicHttpSecurity)(instance)).Message;
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.BasicHttpMessageSecurity.ClientCredentialType"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetMessageClientCredentialType(object instance, global::System.ServiceModel.BasicHttpMessageCredentialType value)
    {
      ((global::System.ServiceModel.BasicHttpMessageSecurity)(instance)).ClientCredentialType = value;
    }
    /// <summary>
    /// Gets <see cref="P:System.ServiceModel.Security.SecurityAlgorithmSuite.Default"/>.
    /// </summary>
    /// <returns>The object to retrieve.</returns>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object GetDefaultAlgorithmSuite()
    {
      // The library's default algorithm suite, a shared static instance.
      return global::System.ServiceModel.Security.SecurityAlgorithmSuite.Default;
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.BasicHttpMessageSecurity.AlgorithmSuite"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetAlgorithmSuite(object instance, object value)
    {
      ((global::System.ServiceModel.BasicHttpMessageSecurity)(instance)).AlgorithmSuite = (value)!=null ? ((global::System.ServiceModel.Security.SecurityAlgorithmSuite)(value)) : ((global::System.ServiceModel.Security.SecurityAlgorithmSuite)(null));
    }
    /// <summary>
    /// Gets <see cref="P:System.ServiceModel.BasicHttpSecurity.Transport"/>.
    /// </summary>
    /// <returns>The object to retrieve.</returns>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object GetTransportSecurity(object instance)
    {
      // The transport-level settings inside the security object; they apply only when the security
      // mode uses transport security.
      return ((global::System.ServiceModel.BasicHttpSecurity)(instance)).Transport;
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.HttpTransportSecurity.ClientCredentialType"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetTransportClientCredentialType(object instance, global::System.ServiceModel.HttpClientCredentialType value)
    {
      ((global::System.ServiceModel.HttpTransportSecurity)(instance)).ClientCredentialType = value;
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.HttpTransportSecurity.ProxyCredentialType"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetProxyCredentialType(object instance, global::System.ServiceModel.HttpProxyCredentialType value)
    {
      ((global::System.ServiceModel.HttpTransportSecurity)(instance)).ProxyCredentialType = value;
    }
    /// <summary>Sets <see cref="P:System.ServiceModel.HttpTransportSecurity.Realm"/> to <paramref name="value"/>.</summary>
    /// <param name="value">The value to set.</param>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void SetRealm(object instance, object value)
    {
      ((global::System.ServiceModel.HttpTransportSecurity)(instance)).Realm = (value)!=null ? ((string)(value)) : ((string)(null));
    }
    /// <summary>
    /// Returns a newly built binding on every call; nothing is shared between requests.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object GetBinding()
    {
      return CreateBinding();
    }
    /// <summary>
    /// Reads the string table and parses the URI again on every call.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object GetEndpointAddress()
    {
      return CreateEndpointAddress();
    }
    /// <summary>
    /// The argument must implement ILicenseSource, or the cast throws InvalidCastException.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object GetLicenseKey(object instance)
    {
      return ((global::JvtLsP3eIpTAFijU89.ILicenseSource)(instance)).GetLicenseKey();
    }
    /// <summary>
    /// True for null or an empty string. The argument must be a string or null, otherwise the cast
    /// throws.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static bool IsLicenseKeyEmpty(object instance)
    {
      return string.IsNullOrEmpty((string)(instance));
    }
    /// <summary>
    /// The argument must derive from LicenseSourceBase; LicenseDetails does.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object GetProductName(object instance)
    {
      return ((global::jfq81QT9X2vMhxcKXa.LicenseSourceBase)(instance)).GetProductName();
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object GetClientName(object instance)
    {
      return ((global::jfq81QT9X2vMhxcKXa.LicenseSourceBase)(instance)).GetClientName();
    }
    /// <summary>
    /// The hardware id comes through ILicenseSource while the names come through LicenseSourceBase,
    /// so RequestHardwareLicense needs a source that is both.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object GetHardwareId(object instance)
    {
      return ((global::JvtLsP3eIpTAFijU89.ILicenseSource)(instance)).GetHardwareId();
    }
    /// <summary>
    /// Like CallHardwareLicense but also passes the license key as a fourth string. Each object
    /// argument must be a string or null.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object CallHardwareLicenseExtended(object instance, object productName, object clientName, object hardwareId, object licenseKey)
    {
      return ((global::Lanlafen.Licensing.Validator.Service.ServiceSoapClient)(instance)).GetHardwareLicenseExtended((string)(productName), (string)(clientName), (string)(hardwareId), (string)(licenseKey));
    }
    /// <summary>
    /// Passes product name, client name and hardware id, in that order, to the service's
    /// GetHardwareLicense.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object CallHardwareLicense(object instance, object productName, object clientName, object hardwareId)
    {
      return ((global::Lanlafen.Licensing.Validator.Service.ServiceSoapClient)(instance)).GetHardwareLicense((string)(productName), (string)(clientName), (string)(hardwareId));
    }
    /// <summary>
    /// Reads the HardwareLicense text from the service reply.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object GetHardwareLicenseKey(object instance)
    {
      return ((global::Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo)(instance)).HardwareLicense;
    }
    /// <summary>
    /// Reads the service's error text from a hardware license reply.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object GetHardwareErrorText(object instance)
    {
      return ((global::Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo)(instance)).ErrorText;
    }
    /// <summary>
    /// The argument must implement IDisposable; disposing the client releases its channel.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static void DisposeClient(object instance)
    {
      ((global::System.IDisposable)(instance)).Dispose();
    }
    /// <summary>
    /// Only the top-level Message is taken; inner exceptions are not included in the error text.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object GetExceptionMessage(object instance)
    {
      return ((global::System.Exception)(instance)).Message;
    }
    /// <summary>
    /// Reads the expiry date through ReadExpiryDate; the argument must be a LicenseDetails.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static System.DateTime GetExpiryDate(object instance)
    {
      return ((global::LicenseModels.LicenseDetails)(instance)).ReadExpiryDate();
    }
    /// <summary>
    /// Reads Version, which may be null if it was never assigned.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object GetVersion(object instance)
    {
      return ((global::LicenseModels.LicenseDetails)(instance)).Version;
    }
    /// <summary>
    /// Forwards four values to the service's CheckLicense in the order CheckLicense2 gives them:
    /// product name, expiry date, version, client name.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object CallCheckLicense(object instance, object data, System.DateTime licenseExpiryDate, object version, object exePath)
    {
      return ((global::Lanlafen.Licensing.Validator.Service.ServiceSoapClient)(instance)).CheckLicense((string)(data), licenseExpiryDate, (string)(version), (string)(exePath));
    }
    /// <summary>
    /// IsValid is a plain bool. CheckLicense2 wraps it in a nullable so that null can mean the
    /// service gave no answer.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static bool ReadIsValid(object instance)
    {
      return ((global::Lanlafen.Licensing.Validator.Service.ValidationResult)(instance)).IsValid;
    }
    /// <summary>
    /// Reads the latest version reported by the service.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object GetLatestVersion(object instance)
    {
      return ((global::Lanlafen.Licensing.Validator.Service.ValidationResult)(instance)).LatestVersion;
    }
    /// <summary>
    /// Reads the service's error text from a validation reply.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
    internal static object GetValidationErrorText(object instance)
    {
      return ((global::Lanlafen.Licensing.Validator.Service.ValidationResult)(instance)).ErrorText;
    }
  }
}
