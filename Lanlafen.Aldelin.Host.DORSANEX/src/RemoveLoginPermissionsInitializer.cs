/*
 * Deactivates users according to the deny-login and allow-login permissions, then calls
 * RemoveObsoleteLoginPermissions after both passes have read those permissions. The first pass
 * deactivates active users covered by the deny list, and the second deactivates everyone outside
 * the allow list. Both passes count membership through any chain of groups as coverage and skip
 * the system user.
 */
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("RemoveLoginPermissionsInitializer", "8.1")]
public partial class RemoveLoginPermissionsInitializer : IDataInitializer
{
  /// <summary>
  /// These PIDs select the allow-login and deny-login permissions among the SubjectPermission rows.
  /// </summary>
  private const string AllowLoginPermissionId = "F6404E1C-D16E-4FDA-8A13-7FEFE7E2200B";
  private const string DenyLoginPermissionId = "0B5CF02D-BD4A-4596-83E6-C463DD82AE20";
  private readonly ISecurityService securityService;
  private readonly ILogger<RemoveLoginPermissionsInitializer> logger;


  public RemoveLoginPermissionsInitializer(ISecurityService securityService, ILogger<RemoveLoginPermissionsInitializer> logger)
  {
    this.securityService = securityService;
    this.logger = logger;
  }


  public void OnInitialize()
  {
    DeactivateBlackListUsers();
    DeactivateNotWhiteListUsers();
    RemoveObsoleteLoginPermissions();
  }

  public void OnStart()
  {
    /* Пусто */
  }


  private void DeactivateBlackListUsers()
  {
    // SingleOrDefault returns null when the permission is absent, which skips this pass, but it
    // throws if more than one permission has this PID.
    var permission = Query.All<SubjectPermission>().SingleOrDefault(permission => permission.PID == DenyLoginPermissionId);
    if (permission is null)
    {
      return;
    }
    var blackListSubjects = permission.Subjects.Select(subject => subject.Id).ToHashSet();
    if (blackListSubjects.Count == 0)
    {
      return;
    }

    var processedIds = new List<long>();
    foreach (var user in Query.All<User>().ToArray())
    {
      if (!user.Deactivated && user.SID != User.SystemUser &&
          IsSubjectOrInGroup(user, blackListSubjects))
      {
        // A failed deactivation is swallowed and the id is still recorded, so the logged count
        // covers attempts, not confirmed deactivations.
        try
        {
          securityService.DeactivateUser(user.Id, false);
        }
        catch
        {
          // ignored
        }
        processedIds.Add(user.Id);
      }
    }
    if (processedIds.Count > 0)
    {
      logger.LogInformation("Processed {@Processed} users that have denied login permission", processedIds.Count);
      logger.LogInformation("Processed users: {@ProcessedIds}", string.Join(", ", processedIds));
    }
  }

  private void DeactivateNotWhiteListUsers()
  {
    var permission = Query.All<SubjectPermission>().SingleOrDefault(permission => permission.PID == AllowLoginPermissionId);
    if (permission is null)
    {
      return;
    }
    var whiteListSubjects = permission.Subjects.Select(subject => subject.Id).ToHashSet();
    // An empty allow list skips the pass entirely, so no user is deactivated for lacking the
    // permission.
    if (whiteListSubjects.Count == 0)
    {
      return;
    }

    var processedIds = new List<long>();
    foreach (var user in Query.All<User>().ToArray())
    {
      // This pass does not check Deactivated, so users who are already deactivated but outside the
      // list are processed and counted too.
      if (user.SID != User.SystemUser &&
          !IsSubjectOrInGroup(user, whiteListSubjects))
      {
        try
        {
          securityService.DeactivateUser(user.Id, false);
        }
        catch
        {
          // ignored
        }
        processedIds.Add(user.Id);
      }
    }
    if (processedIds.Count > 0)
    {
      logger.LogInformation("Processed {@Processed} users that are not allowed to login", processedIds.Count);
      logger.LogInformation("Processed users: {@ProcessedIds}", string.Join(", ", processedIds));
    }
  }

  /// <summary>
  /// Walks breadth-first from the user's groups up through each group's Groups. The visited set,
  /// seeded with the user id, stops cycles and repeat visits. Example with list {20}, where user 7
  /// is in group 10 and group 10 is in group 20: 7 misses, 10 misses and enqueues 20, and 20
  /// matches, so the method returns true.
  /// </summary>
  private static bool IsSubjectOrInGroup(User user, HashSet<long> subjectIds)
  {
    if (subjectIds.Contains(user.Id))
    {
      return true;
    }

    var visitedSubjects = new HashSet<long>() { user.Id };
    var queue = new Queue<Group>(user.Groups);
    while (queue.Count > 0)
    {
      var group = queue.Dequeue();
      if (visitedSubjects.Add(group.Id))
      {
        if (subjectIds.Contains(group.Id))
        {
          return true;
        }

        foreach (var parentGroup in group.Groups)
        {
          queue.Enqueue(parentGroup);
        }
      }
    }

    return false;
  }
}
