/*
 * Settings for an email sender: server, port, security mode, login and sender display name. The
 * password is held in a Password object under Value.
 */
using DORSANEX.Messenger.Common.Email;
using MailKit.Security;

namespace DORSANEX.Messenger.Common.Options;
public class EmailerOptions
{ 
    public EmailAuthenticationType AuthenticationType { get; set; }
    public string DisplayName { get; set; } = null!;  
    public string UserName { get; set; } = null!;  
    public Password Password { get; set; } = default!;  
    public string SmtpServerName { get; set; } = null!; 
    /// <summary>
    /// Port is a long here, while EmailInfo.Port is an int.
    /// </summary>
    public long Port { get; set; }  
    public SecureSocketOptions SecureSocketOptions { get; set; } 
    public bool IgnoreSertificateErrors { get; set; }//(CheckCertificateRevocation=false) для работы с самоподписанными сертификатами
}

public class Password
{
    public string Value { get; set; } = null!;
}
