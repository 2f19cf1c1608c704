using DORSANEX.Core;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Settings;

using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Переносит права на страницы с "справочника недоступности" на "справочник недоступности без даунтаймов"
/// </summary>
[DataInitializer("AccessRightChangesInitializer-f4719c17ee62", "6.7")]
public class AccessRightChangesInitializer : IDataInitializer
{
  readonly ISecurityService securityService;

  public AccessRightChangesInitializer(ISecurityService securityService)
  {
    this.securityService = securityService;
  }

  void InitializeAccessRights()
  {
    // Matches on a fixed permission id. SingleOrDefault throws if more than one permission has
    // that id.
    var permission = Query.All<SubjectPermission>()
      .SingleOrDefault(permission => permission.PID == "BB0A1D6C-AD83-452A-8D55-13283F6477F0");
    
    // Falls back to an empty array when the permission is missing.
    var subjects = (permission!=null ? permission.Subjects.Select(subject => subject.SID).ToArray() : null) ?? [];
    
    // Grants happen only when the source permission exists. Its subjects get the same access on
    // both target pages.
    if (permission!=null)
    {
      securityService.Grant("EF5B88D5-FFBD-46A0-BBCD-CC7C427CE4D1", subjects);
      securityService.Grant("1583CACC-4B1C-4B5C-B091-064EAB2CD160", subjects);
    } 
  }
  
  public void OnInitialize()
  {
    InitializeAccessRights();
  }

  public void OnStart()
  {
  }
}
