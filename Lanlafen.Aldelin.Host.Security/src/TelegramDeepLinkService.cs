/*
 * Links a Telegram chat to an application user through one-time tokens kept in memory.
 * GetDeepLinkAsync creates a random token, asks the microservice adapter for the matching bot link
 * and stores the token with the user id and creation time. ConnectDeepLink later receives a token
 * and chat id, adds the chat id as a Telegram contact if the user lacks it, and removes the token.
 * Expired tokens are purged on every call to either method, and the dictionary is only touched
 * under one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Logging;
using Lanlafen.Core;
using Lanlafen.Aldelin.Host.Base;
using System.Threading;

namespace Lanlafen.Aldelin.Host.Security
{
  // https://core.telegram.org/bots#telegram-bot-api
  public class TelegramDeepLinkService
  {
    public class DeepLink
    {
      public static TimeSpan DeepLinkTimeout = TimeSpan.FromMinutes(10);

      public long UserId { get; set; }

      public string Token { get; set; }

      public DateTimeOffset Timestamp { get; set; }

      /// <summary>
      /// A link expires only when strictly more than the timeout has passed. With a 10-minute
      /// timeout and a 12:00 timestamp, 12:10 is still valid and 12:10:01 is expired.
      /// </summary>
      public bool Expired(DateTimeOffset now)
      {
        return now - Timestamp > DeepLinkTimeout;
      }
    }

    private readonly IMicroserviceAdapter microserviceAdapter;
    private readonly ISecurityDataService securityDataService;
    private readonly ISecurityManagmentService securityManagmentService;
    private readonly IDateTimeOffsetProvider timeProvider;
    private readonly ILogger<TelegramDeepLinkService> logger;

    private readonly Dictionary<string, DeepLink> deepLinks = new Dictionary<string, DeepLink>();

    private readonly object lockObject = new object();

    public TelegramDeepLinkService(
      IMicroserviceAdapter microserviceAdapter,
      ISecurityDataService securityDataService,
      ISecurityManagmentService securityManagmentService,
      IDateTimeOffsetProvider timeProvider,
      ILogger<TelegramDeepLinkService> logger)
    {
      this.microserviceAdapter = microserviceAdapter;
      this.securityDataService = securityDataService;
      this.securityManagmentService = securityManagmentService;
      this.timeProvider = timeProvider;
      this.logger = logger;
    }

    /// <summary>
    /// 16 random bytes from the cryptographic generator become a 22-character URL-safe Base64
    /// string with no padding.
    /// </summary>
    private string MakeToken()
    {
      byte[] token = new byte[16];
      System.Security.Cryptography.RandomNumberGenerator.Create().GetBytes(token);

      return WebEncoders.Base64UrlEncode(token);
    }

    /// <summary>
    /// Get https link to connect Telegram to given user.
    /// </summary>
    public async System.Threading.Tasks.Task<string> GetDeepLinkAsync(long userId)
    {
      var timestamp = this.timeProvider.Now;

      lock (this.lockObject)
        ClearExpiredLinks(timestamp);

      string token = this.MakeToken();

      // The adapter is awaited outside the lock, since await is not allowed inside a lock block.
      // The timestamp was taken before this call, so the wait counts toward the token's lifetime.
      var link = await this.microserviceAdapter.GetTelegramDeepLinkAsync(token, new CancellationToken());
        
      lock (this.lockObject)
      {
        // remember the token
        this.deepLinks[token] = new DeepLink
        {
          UserId = userId, Token = token, Timestamp = timestamp,
        };
      }

      // The token stays stored even when the adapter returns null, and an empty string is returned
      // in that case.
      return link ?? "";
    }

    /// <summary>
    /// Connect Telegram used by chatId to associated user to /start token.
    /// </summary>
    public bool ConnectDeepLink(string token, long chatId)
    {
      lock (this.lockObject)
      {
        var now = this.timeProvider.Now;

        ClearExpiredLinks(now);

        if (this.deepLinks.TryGetValue(token, out var deepLink))
        {
          var contacts = this.securityDataService.GetUserContacts(deepLink.UserId);
          // The chat id is compared as text, so connecting the same chat again adds no duplicate
          // contact.
          var telegramContact = contacts.Any(x => x.Type == ContactType.Telegram && x.Value == chatId.ToString());

          if (!telegramContact)
          {
            var contact = new ContactModel()
            {
              Type = ContactType.Telegram,
              Name = "Telegram chat id",
              Value = chatId.ToString(),
            };
            this.securityManagmentService.AddContact(deepLink.UserId, contact);
          }
          
          // Removing the token makes each link usable once.
          this.deepLinks.Remove(token);
          return true;
        }
      }

      this.logger.LogDebug($"Deep link {token} requested from chat {chatId} not found.");

      return false;
    }

    private void ClearExpiredLinks(DateTimeOffset now)
    {
      // Callers must hold lockObject. Expired keys are copied into an array first, because
      // removing entries while enumerating the dictionary would throw.
      var expired = this.deepLinks.Where(x => x.Value.Expired(now)).Select(x => x.Key).ToArray();

      expired.ForEach(x => this.deepLinks.Remove(x));

      this.logger.LogDebug("Expired Telegram deep links cleared: " + string.Join(", ", expired) + ".");
    }
  }
}
