/*
 * Sends one message by email. The SMTP settings from the options snapshot and the recipient's
 * contact, subject, body and attachments are copied into one EmailInfo, which EmailSender then
 * sends with a fixed timeout.
 */
using DORSANEX.Messenger.Client.Models;
using DORSANEX.Messenger.Common.Email;
using DORSANEX.Messenger.Common.Options;
using Microsoft.Extensions.Options;

namespace DORSANEX.Messenger.Common;

public class EmailTransport : IMessageTransport
{
    private readonly EmailSender emailSender;
    private readonly IOptionsSnapshot<EmailerOptions> emailOptions;

    public EmailTransport(EmailSender emailSender, IOptionsSnapshot<EmailerOptions> emailOptions)
    {
        this.emailSender = emailSender;
        this.emailOptions = emailOptions;
    }

    public async Task SendAsync(Recipient recipient,
                                string subject,
                                string body,
                                Attachment[] attachments,
                                string? metadata,
                                long messageId,
                                CancellationToken cancellationToken = default)
    {
        // The options are read at send time, so each send uses the snapshot values of the current
        // scope. If no password is set, the ?. access passes null on as the password.
        var emailInfo = new EmailInfo
        {
            SmtpServerName = emailOptions.Value.SmtpServerName,
            Port = (int)emailOptions.Value.Port,
            AuthenticationType = emailOptions.Value.AuthenticationType,
            UserName = emailOptions.Value.UserName,
            Password = emailOptions.Value.Password?.Value,
            DisplayName = emailOptions.Value.DisplayName,
            SecureSocketOptions = emailOptions.Value.SecureSocketOptions,
            IgnoreSertificateErrors = emailOptions.Value.IgnoreSertificateErrors,
            To = recipient.Contact,
            Subject = subject,
            Body = body,
            Attachments = attachments,
        };
        // The 30-second timeout is fixed here and is not taken from the options.
        await emailSender.SendAsync(emailInfo: emailInfo, timeout: TimeSpan.FromSeconds(30));
    }
}
