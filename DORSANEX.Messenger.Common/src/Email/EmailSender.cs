/*
 * Builds a MIME email from an EmailInfo and sends it over SMTP with MailKit. SendAsync first calls
 * BuildMessage and then opens a new SmtpClient for that one call. It connects with the configured
 * security mode, authenticates only when asked, sends the message and disconnects; the client is
 * disposed when the call ends. EmailInfo carries both the server settings and the message
 * contents, so one object describes a whole send.
 */
using DORSANEX.Messenger.Client.Models;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;

namespace DORSANEX.Messenger.Common.Email
{
    /// <summary>
    /// Decides whether SendAsync logs in; Anonimous skips authentication.
    /// </summary>
    public enum EmailAuthenticationType
    {
        LoginPassword,
        Anonimous,
    }
    public class EmailInfo
    {
        public string? SmtpServerName { get; set; }
        public int Port { get; set; }
        public EmailAuthenticationType AuthenticationType { get; set; }
        public SecureSocketOptions SecureSocketOptions { get; set; }
        public bool IgnoreSertificateErrors { get; set; }
        public string? UserName { get; set; }
        public string? Password { get; set; }
        public string? DisplayName { get; set; }
        public string? To { get; set; }
        public string? Subject { get; set; }
        public string? Body { get; set; }
        /// <summary>
        /// Extra addresses, added to the To list after To itself; each string is used as both the
        /// name and the address.
        /// </summary>
        public string[]? Recepeints { get; set; }
        public IEnumerable<Attachment>? Attachments { get; set; }
    }

    public class EmailSender
    {
        public async Task SendAsync(EmailInfo emailInfo, TimeSpan timeout)
        {
            var emailMessage = BuildMessage(emailInfo);
            using var smtpClient = new SmtpClient();
            if (emailInfo.IgnoreSertificateErrors)
            {
                smtpClient.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => true;
                smtpClient.CheckCertificateRevocation = false;
            }
            await smtpClient.ConnectAsync(emailInfo.SmtpServerName, emailInfo.Port, emailInfo.SecureSocketOptions);
            // Logs in only for LoginPassword with a non-empty password, so LoginPassword with a
            // null or empty Password sends without authentication, just as Anonimous does.
            if (emailInfo.AuthenticationType == EmailAuthenticationType.LoginPassword && !string.IsNullOrEmpty(emailInfo.Password))
            {
                await smtpClient.AuthenticateAsync(emailInfo.UserName, emailInfo.Password);
            }
            await smtpClient.SendAsync(emailMessage);
            // Passing true sends QUIT to the server before the connection closes.
            await smtpClient.DisconnectAsync(true);
        }
        /// <summary>
        /// The sender address is always UserName. The shown name is DisplayName when it is set,
        /// otherwise UserName again, so an empty DisplayName gives a sender whose name and address
        /// are equal.
        /// </summary>
        private MimeMessage BuildMessage(EmailInfo emailInfo)
        {
            var from = string.IsNullOrEmpty(emailInfo.DisplayName) ?
                       new MailboxAddress(emailInfo.UserName, emailInfo.UserName) :
                       new MailboxAddress(emailInfo.DisplayName, emailInfo.UserName);
            var emailMessage = new MimeMessage();
            emailMessage.To.Add(new MailboxAddress(emailInfo.To, emailInfo.To));
            emailMessage.From.Add(from);
            // A null Subject becomes an empty subject.
            emailMessage.Subject = emailInfo.Subject ?? "";

            if (emailInfo.Recepeints != null)
            {
                foreach (var recepient in emailInfo.Recepeints)
                {
                    emailMessage.To.Add(new MailboxAddress(recepient, recepient));
                }
            }
            // The body is plain text; each attachment is added under its FileName, and
            // ToMessageBody wraps text and attachments into a multipart body when any attachments
            // exist.
            var builder = new BodyBuilder
            {
                TextBody = emailInfo.Body
            };
            if (emailInfo.Attachments != null)
            {
                foreach (var attachment in emailInfo.Attachments)
                {
                    builder.Attachments.Add(attachment.FileName, attachment.Data);
                }
            }
            emailMessage.Body = builder.ToMessageBody();
            return emailMessage;
        }
    }
}
