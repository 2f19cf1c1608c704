/*
 * Answers whether a subject holds a permission and keeps a static per-user cache of those answers.
 * A cache miss loads the subject and permission by their string IDs and walks the subject's group
 * memberships breadth-first. The result is then stored in the cache. Clearing the cache also asks
 * every token storage to reset, through the after-transaction executor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Lanlafen.Core;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
  public class SecurityPermissionService : ISecurityPermissionService
    {
        /// <summary>
        /// A SID equal to this constant is granted every permission with no cache lookup or query.
        /// </summary>
        private const string AdministratorStringId = "BA79F2C8-B7A3-42BB-98FE-2D134888E5AF";

        private readonly IAfterTransactionExecutor afterTransactionExecutor;
        private readonly IEnumerable<IApplicationAccessTokenStorage> tokenStorages;

        public bool IsSubjectHasPermission(HttpContext context, string pid)
        {
            var sid = context?.GetUserSID();
            return this.IsSubjectHasPermission(sid, pid);
        }

        public bool IsSubjectHasPermission(string userSid, string pid)
        {
            if (userSid == AdministratorStringId) return true;
            var permissions = cache.GetCache(userSid);

            // Cached answers, whether true or false, return early. Only misses reach the database.
            if (permissions.GetPermission(pid, out var hasInCache)) return hasInCache;

            // SingleOrDefault gives null when nothing matches, which the internal check turns into
            // false. It throws if more than one row matches.
            var subject = Query.All<Subject>()
              .SingleOrDefault(s => s.SID==userSid);

            var permission = Query.All<SubjectPermission>()
              .SingleOrDefault(p => p.PID == pid);

            hasInCache = IsSubjectHasPermissionInternal(subject, permission);
            permissions.SetPermission(pid, hasInCache);

            return hasInCache;
        }

        public void ClearCache()
        {
          cache.Clear();
          // The cache is cleared at once, while the token resets are handed to the
          // after-transaction executor.
          afterTransactionExecutor.Execute((_) => tokenStorages.ForEach(x => x.ResetForAll()));
        }

        public void ClearCacheForUser(string userSid)
        {
          cache.Clear(userSid);
          afterTransactionExecutor.Execute((_) => tokenStorages.ForEach(x => x.ResetForUser(userSid)));
        }

        /// <summary>
        /// Static, so all instances of the service share one cache.
        /// </summary>
        private static readonly UserPermissionCache cache = new UserPermissionCache();

        private static bool IsSubjectHasPermissionInternal(Subject subject, SubjectPermission permission)
        {
            if (subject == null || permission == null) return false;

            if (subject is User user)
            {
                if (user.Deactivated || user.Deleted)
                {
                    return false;
                }
            }

            // Holds the subject's id and the id of every group reachable through Groups. Because
            // Add returns false for repeats, cycles end the walk. Example: if user 1 is in group 2
            // and groups 2 and 3 contain each other, the set becomes {1, 2, 3}.
            HashSet<long> subjects = new HashSet<long>() {subject.Id};
            Queue<Subject> bfsQueue = new Queue<Subject>();

            bfsQueue.Enqueue(subject);

            while (bfsQueue.Count > 0)
            {
                foreach (Group group in bfsQueue.Dequeue().Groups)
                {
                    if (subjects.Add(group.Id))
                    {
                        bfsQueue.Enqueue(group);
                    }
                }
            }

            // Granted if any subject linked to the permission is in the collected set.
            return permission.Subjects.Any(s => subjects.Contains(s.Id));
        }

        public SecurityPermissionService(IAfterTransactionExecutor afterTransactionExecutor, IEnumerable<IApplicationAccessTokenStorage> tokenStorages)
        {
          this.afterTransactionExecutor = afterTransactionExecutor;
          this.tokenStorages = tokenStorages;
        }
    }
}
