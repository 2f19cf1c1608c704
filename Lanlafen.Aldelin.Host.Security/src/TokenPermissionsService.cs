/*
 * Issues API keys (random GUID strings) that map to a user string and an expiry time, and holds
 * them only in process memory. Every access to the key dictionary locks on the dictionary itself.
 * A timer started in the constructor removes expired keys every 10 seconds. Lookups check only
 * that a key is present, so a key stays usable until the next sweep after it expires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Services;

namespace Lanlafen.Aldelin.Host.Security
{
    public class TokenPermissionsService : ITokenPermissionsService, IDisposable
    {
        private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
        private readonly IInScopeExecutor<IRepository<User>> userRepositoryExecutor;
        private readonly System.Threading.Timer cleanupTimer;
        /* уникальный ключ апи, пользователь, время истечения */
        private readonly Dictionary<string, (string, DateTimeOffset)> apiKeys = new Dictionary<string, (string, DateTimeOffset)>();

        /// <summary>
        /// The timer fires immediately (due time 0). Its callback uses the constructor parameter,
        /// not the field, so it also works if it runs before the fields are assigned.
        /// </summary>
        public TokenPermissionsService(IDateTimeOffsetProvider dateTimeOffsetProvider
                                     , IInScopeExecutor<IRepository<User>> userRepositoryExecutor)
        {
            /* Запускаем таймер чистки от просроченных ключей, каждые 10 сек */
            cleanupTimer = new System.Threading.Timer(_ => 
            {
                var test = dateTimeOffsetProvider.Now;
                lock (apiKeys)
                {
                    // Expired keys are collected into an array first, because removing from a
                    // Dictionary while enumerating it throws.
                    var itemForRemove = apiKeys.Where(item => item.Value.Item2 < test)
                                               .Select(item => item.Key)
                                               .ToArray();
                    foreach (var item in itemForRemove)
                    {
                        apiKeys.Remove(item);
                    }
                }
            }, this, 0, 10 * 1000);

            this.dateTimeOffsetProvider = dateTimeOffsetProvider;
            this.userRepositoryExecutor = userRepositoryExecutor;
        }

        public string Create(string userSid, TimeSpan timeout)
        {
            lock (apiKeys)
            {
                var key = Guid.NewGuid().ToString();
                // Expiry is now plus timeout. For example, a 5-minute key created at time T is
                // removed by the first sweep after T+5min, so it can last up to about 10 seconds
                // longer.
                apiKeys.Add(key, (userSid, dateTimeOffsetProvider.Now + timeout));
                return key;
            }
        }

        public void Revoke(string apiKey)
        {
            // Dictionary.Remove throws on a null key, so null is ignored.
            if (apiKey is null)
            {
                return;
            }

            lock (apiKeys)
            {
                apiKeys.Remove(apiKey);
            }
        }

        public bool HasTokenPermissions(string apiKey)
        {
            lock (apiKeys)
            {
                return apiKeys.ContainsKey(apiKey);
            }
        }

        public string? ExtractUserSidFromApiTokenHeader(string key)
        {
            string? userSid = null;

            // Only the dictionary read is inside the lock, so the repository query below does not
            // block other key operations.
            lock (apiKeys)
            {
                if (apiKeys.TryGetValue(key, out var userInfo))
                {
                    userSid = userInfo.Item1;
                }
            }

            if (userSid is not null)
            {
                // The stored string may match either a user's Name or their SID. The user's actual
                // SID is returned, or null when no user matches.
                var trueSid = userRepositoryExecutor.ExecuteRead(r => r.Get().FirstOrDefault(u => u.Name == userSid || u.SID == userSid)?.SID);
                return trueSid;
            }

            return null;
        }

        public void Dispose()
        {
            cleanupTimer.Dispose();
        }
    }
}
