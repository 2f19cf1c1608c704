/*
 * Sends an SMS as an email through System.Net.Mail. The phone number becomes the subject and the
 * text becomes the body, and the email goes to one fixed gateway mailbox. All server and login
 * settings come in through the constructor and stay read-only. Each SendAsync builds and disposes
 * its own SmtpClient.
 */
using System.Net;
using System.Net.Mail;

namespace DORSANEX.Messenger.Common.Sms;

public class SmtpSmsSender : ISmsSender
{
    /// <summary>
    /// SmtpClient.Timeout is in milliseconds, so this is 30 seconds.
    /// </summary>
    private const int timeout = 30000; 
    private readonly string smtpServerName;
    private readonly int port; 
    private readonly bool enableSsl;
    private readonly string smtpMailAddress;
    private readonly string userName;
    private readonly string password;
    private readonly string displayName;

    public async Task SendAsync(string phone, string body)
    {
        using var smtpClient = new SmtpClient(smtpServerName, port)
        {
            EnableSsl = enableSsl,
            DeliveryMethod = SmtpDeliveryMethod.Network,
            UseDefaultCredentials = false,
            Credentials = new NetworkCredential(userName, password),
            Timeout = timeout 
        };
        // MailAddress throws if userName is not a valid address; displayName is shown only when it
        // is non-empty.
        MailAddress address = string.IsNullOrEmpty(displayName) ? 
                            new MailAddress(userName) : new MailAddress(userName, displayName);

        using var mailMessage = new MailMessage(address, new MailAddress(smtpMailAddress))
        {
            Subject = phone,
            Body = body,
            IsBodyHtml = true,
            Priority = MailPriority.Normal
        };
        await smtpClient.SendMailAsync(mailMessage);
    }

    public SmtpSmsSender(string smtpServerName,
        int port,
        bool enableSsl,
        string smtpMailAddress,    
        string userName,
        string password,
        string displayName)
    {
        this.smtpServerName = smtpServerName;
        this.port = port;
        this.enableSsl = enableSsl;
        this.smtpMailAddress = smtpMailAddress;
        this.userName = userName;
        this.password = password;
        this.displayName = displayName;
    }
}
