/*
 * Handles VNC access to equipment. Users fetch connection details for equipment they are assigned
 * to, while holders of ManageVncSettings edit each equipment's connection record and its list of
 * assigned users. All data is read through the injected database context session. VncStaff links a
 * piece of equipment to a staff member and carries an AllowControl flag. VncConnectionInfo holds
 * the host, port, proxy and two passwords for one piece of equipment.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/vnc")]
public class VncController : Controller
{
   readonly IDatabaseContext dbContext;
   readonly IUserStore userStore;

   public VncController(IDatabaseContext dbContext, IUserStore userStore)
   {
      this.dbContext = dbContext;
      this.userStore = userStore;
   }

   /// <summary>
   /// The two-segment route reaches this overload and the one-segment route reaches the admin
   /// overload below, so the default value of isControl is not what separates them.
   /// </summary>
   [HttpGet("connection/{equipmentId}/{isControl}")]
   public IActionResult GetConnectionInfo(long equipmentId, bool isControl = false)
   {
      var userSid = this.HttpContext.GetUserSID();
      if (userSid == null) return this.Unauthorized();

      // Resolves the SID to the stored user so that the assignment lookup can match on the user's
      // id.
      if (!this.userStore.TryGetUserInfoBySid(userSid, out var userInfo, false, null)) return this.Unauthorized();

      var equipment = dbContext.Session.Query.SingleOrDefault<Equipment>(equipmentId);

      if (equipment == null) return this.NotFound();

      // SingleOrDefault expects at most one assignment for each pair of user and equipment.
      var vncStaff = dbContext.Session.Query.All<VncStaff>().SingleOrDefault(v => v.Equipment == equipment && v.Staff.Id == userInfo.Id);

      // Viewing needs only an assignment, while control also needs AllowControl. For example, an
      // assigned user with AllowControl false gets 403 when isControl is true but receives the
      // data when it is false.
      if (vncStaff == null || (isControl && !vncStaff.AllowControl)) return this.Forbid();

      var vncInfo = dbContext.Session.Query.All<VncConnectionInfo>().SingleOrDefault(v => v.Equipment == equipment);

      if (vncInfo == null) return this.NotFound();

      // Only the password that matches the requested mode is returned: the control password for
      // control, the view password otherwise.
      var connectionInfo = new VncInfo
      {
         Name = equipment.Name,
         Host = vncInfo.Host,
         Port = vncInfo.Port,
         Password = isControl ? vncInfo.ControlPassword : vncInfo.ViewPassword,
         Proxy = vncInfo.Proxy
      };

      return this.Ok(connectionInfo);
   }

   [HttpGet("connection/{equipmentId}")]
   [Demand(DORSANEXPermission.ManageVncSettings)]
   public VncConnectionDto GetConnectionInfo(long equipmentId)
   {
      var vncConnectionInfo =
         dbContext.Session.Query.All<VncConnectionInfo>().SingleOrDefault(c => c.Equipment.Id == equipmentId);
      // When no record exists yet, returns a DTO carrying only the equipment id instead of a 404.
      if (vncConnectionInfo == null)
      {
         return new VncConnectionDto
         {
            EquipmentId = equipmentId
         };
      }

      return new VncConnectionDto(vncConnectionInfo);
   }

   [HttpPut("connection/{equipmentId}")]
   [Demand(DORSANEXPermission.ManageVncSettings)]
   public VncConnectionDto SetConnectionInfo(long equipmentId, [FromBody] VncConnectionDto connectionDto)
   {
      // Reuses the existing record or creates one for the equipment; Single throws if the
      // equipment id does not exist.
      var vncConnectionInfo = dbContext.Session.Query.All<VncConnectionInfo>()
                                 .SingleOrDefault(c => c.Equipment.Id == equipmentId) ??
                              new VncConnectionInfo(dbContext.Session.Query.Single<Equipment>(equipmentId));

      vncConnectionInfo.Update(connectionDto);

      return new VncConnectionDto(vncConnectionInfo);
   }

   [HttpPost("addVncUsersToEquipment/{equipmentId}")]
   [Demand(DORSANEXPermission.ManageVncSettings)]
   public void AddVncUsersToEquipment(long equipmentId, [FromBody] long[] userIds)
   {
      var equipment = dbContext.Session.Query.Single<Equipment>(equipmentId);
      var oldUserIds = dbContext.Session.Query.All<VncStaff>().Where(c => c.Equipment == equipment).Select(
            c => c.Staff.Id)
         .ToArray();
      // Drops ids that are already assigned, along with duplicates. For example, a request for [3,
      // 5, 5, 7] with 5 already assigned leaves [3, 7].
      userIds = userIds.Except(oldUserIds).ToArray();
      var users = this.userStore.GetUsersQuery<DorsanexUser>(false).Where(c => userIds.Contains(c.Id));
      foreach (var user in users)
      {
         // The reference is discarded. New assignments always start with AllowControl false.
         _ = new VncStaff(equipment, user, false);
      }
   }

   [HttpPost("removeVncUsersFromEquipment")]
   [Demand(DORSANEXPermission.ManageVncSettings)]
   public void RemoveVncUsersFromEquipment([FromBody] long[] vncUserIds)
   {
      // These ids are VncStaff ids, not user ids.
      var staffs = dbContext.Session.Query.All<VncStaff>().Where(c => vncUserIds.Contains(c.Id));
      dbContext.Session.Remove(staffs);
   }

   [HttpPost("setVncUsersAllowControl/{isAllow}")]
   [Demand(DORSANEXPermission.ManageVncSettings)]
   public void SetVncUsersAllowControl(bool isAllow, [FromBody] long[] vncUserIds)
   {
      // Also takes VncStaff ids; every matched assignment gets the same flag value.
      var staffs = dbContext.Session.Query.All<VncStaff>().Where(c => vncUserIds.Contains(c.Id));
      foreach (var staff in staffs)
      {
         staff.AllowControl = isAllow;
      }
   }
}
