/*
 * Grants ManageClearDatabase and ManageEnterpriseStructure to every subject that already holds
 * ManageDrivers when OnInitialize is called; ManageDrivers itself is left in place and OnStart
 * does nothing.
 */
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
    // SingleOrDefault gives null when no ManageDrivers record exists and throws if more than one
    // record matches.
    var permission = Query.All<SubjectPermission>()
      .SingleOrDefault(permission => permission.PID == DORSANEXPermission.ManageDrivers);
    
    var subjects = (permission!=null ? permission.Subjects.Select(subject => subject.SID).ToArray() : null) ?? [];
    
    // Without the record nothing is granted; a record with no subjects grants to an empty array.
    if (permission!=null)
    {
      securityService.Grant(DORSANEXPermission.ManageClearDatabase, subjects);
      securityService.Grant(DORSANEXPermission.ManageEnterpriseStructure, subjects);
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
