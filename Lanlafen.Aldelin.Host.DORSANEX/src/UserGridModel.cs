/*
 * Flat user row with its identity, name parts, position, block and system flags, and provider. It
 * exposes Id through IIdContainer. The companion models group a user's logins by kind, describe
 * the work centers the user staffs, and hold pending login changes by kind.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using System.ComponentModel;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Lanlafen.Aldelin.Host.Security;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;
[JsonExcludeTypeInfo]
public class UserGridModel : IIdContainer
{
    public long Id { get; set; }
    public string SID { get; set; }
    public string Name { get; set; }
    public string Patronymic { get; set; }
    public string Surname { get; set; }
    public string Language { get; set; }
    public string DisplayName { get; set; }
    public string PersonnelNumber { get; set; }
    public string Position { get; set; }
    public bool Blocked { get; set; }
    public bool IsSystemUser { get; set; }
    public string IdentityProvider { get; set; }
}


[JsonExcludeTypeInfo]
public class UserLoginsViewModel
{
    /// <summary>
    /// All four login lists start empty rather than null, so a consumer can enumerate them without
    /// a null check.
    /// </summary>
    public IEnumerable<FormLoginModel> FormLogins { get; set; } = [];
    public IEnumerable<BarcodeLoginModel> BarcodeLogins { get; set; } = [];
    public IEnumerable<ApplicationLoginModel> ApplicationLogins { get; set; } = [];
    public IEnumerable<UserLoginModel> UserLogins { get; set; } = [];
}

[JsonExcludeTypeInfo]
public class UserWorkCenterViewModel
{
    /// <summary>
    /// Id, Name and Description come from the equipment record, DepartmentName from that
    /// equipment's department, and Order from the staff entry's order index.
    /// </summary>
    public long Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public int Order { get; set; }
    public string DepartmentName { get; set; }
    public EquipmentStaffRole StaffRole { get; set; }
}

[JsonExcludeTypeInfo]
public class UserLoginsInputModel
{
    /// <summary>
    /// Each change set starts as a fresh instance, so an input that omits one still has a usable
    /// object.
    /// </summary>
    public ChangesStateModel<FormLoginInputModel> Forms { get; set; } = new();
    public ChangesStateModel<BarcodeLoginModel> Barcodes { get; set; } = new();
    public ChangesStateModel<WindowsLoginInputModel> WinLogins { get; set; } = new();
    public ChangesStateModel<UserLoginModel> ApplicationLogins { get; set; } = new();
}
