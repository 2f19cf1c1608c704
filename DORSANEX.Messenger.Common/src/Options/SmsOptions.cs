/*
 * Holds the settings for each SMS delivery route, one object per provider, and CurrentProvider
 * names which route applies. Every nested options object is created up front. A fresh SmsOptions
 * therefore has no null sections, even when only one provider is configured.
 */
using DORSANEX.Messenger.Common.Email;
using DORSANEX.Messenger.Common.Sms;

namespace DORSANEX.Messenger.Common.Options;

public class SmsOptions
{
    public SmtpOptions SmtpOptions { get; set; } = new SmtpOptions();
    public GsmModemModuleOptions GsmModemModuleOptions { get; set; } = new GsmModemModuleOptions();
    public SmppModuleOptions SmppModuleOptions { get; set; } = new SmppModuleOptions();
    public HttpOptions HttpSettings { get; set; } = new HttpOptions();
    public MtsMarketologOptions MtsMarketologOptions { get; set; } = new MtsMarketologOptions();
    /// <summary>
    /// Left unset, this is Smtp, the first SmsProviderType value.
    /// </summary>
    public SmsProviderType CurrentProvider { get; set; }    
}


/// <summary>
/// Settings for sending SMS as email: server, port, SSL flag, login, sender display name and the
/// gateway mailbox address.
/// </summary>
public class SmtpOptions
{   
    public string? SmtpMailAddress { get; set; } 
    public string? SmtpSignature { get; set; } = null; 
    public string? DisplayName { get; set; } = null!; 
    public EmailAuthenticationType AuthenticationType { get; set; }
    public string UserName { get; set; } = null!;
    public Password Password { get; set; } = default!;
    public string SmtpServerName { get; set; } = null!;
    public int Port { get; set; } 
    public bool EnableSsl { get; set; }
    public bool DisableEmailSending { get; set; } 
} 

public class GsmModemModuleOptions
{  
    /// <summary>
    /// Defaults are port number 1, 9600 baud and a Timeout of 30, kept when configuration leaves
    /// them out.
    /// </summary>
    public int SerialPortNumber { get; set; } = 1;
    public int BaudRate { get; set; } = 9600;
    public int Timeout { get; set; } = 30;
}

public class SmppModuleOptions
{
    public string Host { get; set; }
    public ushort Port { get; set; }
    public string SystemId { get; set; }
    public Password Password { get; set; }
    public int EnquireLinkInterval { get; set; }
}

/// <summary>
/// Settings for an HTTP SMS gateway: target URL, method and body format. It also holds the names of
/// the parameters that carry the recipient, message, login, password and signature, plus the login
/// values themselves.
/// </summary>
public class HttpOptions
{
    public string? Url { get; set; }
    public HttpMethod HttpMethod { get; set; }
    public BodyContentType BodyContentType { get; set; }
    /// <summary>
    /// Starts as None, which is also the enum's first value.
    /// </summary>
    public Authorization Authorization { get; set; } = Authorization.None;
    /// <summary>
    /// Наименование email параметра
    /// </summary>
    public string? ToParameterName { get; set; }
    /// <summary>
    /// Наименование message параметра
    /// </summary>
    public string? MessageParameterName { get; set; }
    /// <summary>
    /// Наименование параметра логина
    /// </summary>
    public string? UserParameterName { get; set; }
    /// <summary>
    /// Наименование параметра пароля
    /// </summary>
    public string? PasswordParameterName { get; set; }
    /// <summary>
    /// Логин
    /// </summary>
    public string? User { get; set; }

    /// <summary>
    /// Пароль
    /// </summary>
    public Password? Password { get; set; }

    /// <summary>
    /// Signature
    /// </summary>
    public string? SignatureParameterName { get; set; }

    public string? HttpSignature { get; set; }
}

public class MtsMarketologOptions
{
    public string SenderName { get; set; }
    public string Login { get; set; }
    public Password Password { get; set; }
}
