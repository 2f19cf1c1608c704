/*
 * Applies user-management tasks received as XML: it creates, updates or removes users found by
 * personnel number, and adds or removes their logins. Process picks a branch by the task's runtime
 * type. The create and update paths build a user model from the XML and save it through the
 * security service. They then sync contacts, logins and equipment staff assignments, set the
 * blocked or active state, and re-read the stored user for the result. Update paths match incoming
 * items against stored ones and, when a collection's UpdateMethod is Put, remove stored items the
 * XML left out. Active Directory users are cached in instance fields for ten minutes and shared by
 * login creation and update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class SecurityTaskHandler : XmlTaskHandlerBase
  {
    /// <summary>
    /// Queried for DorsanexUser rows when finding users by personnel number, and for the saved User
    /// after a create or update.
    /// </summary>
    private readonly IUserStore userStore;
    private readonly ISecurityService securityService;
    private readonly ISecurityDataService securityDataService;
    private readonly ISecurityManagmentService securityManagmentService;
    private readonly IEquipmentStaffService equipmentStaffService;
    
    /// <summary>
    /// Returns a mapped user result for the three create/update task kinds and null for the remove
    /// and login tasks; any other task type raises NotSupportedException carrying the type name.
    /// </summary>
    public override XmlTaskResultBase Process(XmlTaskBase task)
    {
      User user = null;
      switch (task)
      {
        case CreateUserTaskXml createUser:
          // Create refuses duplicates: a stored user with the same personnel number ends the task
          // with InvalidOperationException before anything is written.
          user = XmlTaskHelper.GetUserByPersonnelNumber(createUser.User.PersonnelNumber, userStore.GetUsersQuery<DorsanexUser>());
          if (user != null)
          {
            throw new InvalidOperationException($"User '{createUser.User.PersonnelNumber}' is already exists");
          }

          user = CreateUser(createUser.User);
          return Map<XmlTaskResultUserData>(user);
        
        case CreateOrUpdateUserTaskXml createOrUpdateUser:
          // Upsert: the personnel number inside the User payload decides whether a new user is
          // created or the found one is updated.
          user = XmlTaskHelper.GetUserByPersonnelNumber(createOrUpdateUser.User.PersonnelNumber, userStore.GetUsersQuery<DorsanexUser>());
          if (user == null)
          {
            user = CreateUser(createOrUpdateUser.User);
          }
          else
          {
            user = UpdateUser(user, createOrUpdateUser.User);
          }
          return Map<XmlTaskResultUserData>(user);
        
        case UpdateUserTaskXml updateUser:
          // The lookup uses the task's own PersonnelNumber, not the one inside the User payload.
          user = XmlTaskHelper.GetUserByPersonnelNumberOrThrow(updateUser.PersonnelNumber, userStore.GetUsersQuery<DorsanexUser>());
          user =  UpdateUser(user, updateUser.User);
          return Map<XmlTaskResultUserData>(user);
        
        case RemoveUserTaskXml removeUser:
          user = XmlTaskHelper.GetUserByPersonnelNumberOrThrow(removeUser.PersonnelNumber, userStore.GetUsersQuery<DorsanexUser>());
          // Nothing is serialized back for removals, so null is returned.
          securityService.DropUser(user.Id);
          return null;
        
        case CreateUserLoginTaskXml createUserLogin:
          user = XmlTaskHelper.GetUserByPersonnelNumberOrThrow(createUserLogin.PersonnelNumber, userStore.GetUsersQuery<DorsanexUser>());
          // CreateLogin chooses the login kind from the XML subclass, so this task can add form,
          // RFID or AD logins.
          CreateLogin(user.Id, createUserLogin.Login);
          return null;
        
        case RemoveUserLoginTaskXml removeUserLoginTaskXml:
          user = XmlTaskHelper.GetUserByPersonnelNumberOrThrow(removeUserLoginTaskXml.PersonnelNumber, userStore.GetUsersQuery<DorsanexUser>());
          // Only form logins are matched here: the key must equal the given login and the provider
          // must be the form provider. A missing login is ignored rather than treated as an error.
          var login = securityManagmentService.GetLogins(user.Id).FirstOrDefault(l => l.ProviderKey == removeUserLoginTaskXml.Login && l.ProviderName == FormLogin.FormLoginProviderName);
          if (login != null)
          {
            securityManagmentService.RemoveLogin(login.Id);
          }
          return null;
        
        default:
          throw new NotSupportedException(task.GetType().Name);
      }
    }
    
    /// <summary>
    /// Order matters: contacts, logins and assignments all need the id returned by CreateUser. The
    /// active state is set last, and the user is then re-read so the result reflects everything
    /// saved.
    /// </summary>
    private User CreateUser(UserDataXml userXml)
    {
      var user = XmlTaskHelper.BuildDorsanexUser(userXml);
      var userId = securityService.CreateUser(user);
      CreateContacts(userId, userXml.Contacts);
      CreateLogins(userId, userXml.Logins);
      CreateEquipmentAssignments(userId, userXml.EquipmentAssignment);
      if (userXml.IsBlocked)
      {
        securityService.DeactivateUser(userId, false);
      }
      else
      {
        securityService.ActivateUser(userId, false);
      }
      
      return userStore.GetUser<User>(userId);
    }
    
    /// <summary>
    /// Builds a fresh model from the XML and copies over only the stored Id, so the update is keyed
    /// on the existing user while every other field comes from the XML.
    /// </summary>
    private User UpdateUser(User user, UserDataXml userXml)
    {
      var userModel = XmlTaskHelper.BuildDorsanexUser(userXml);
      userModel.Id = user.Id;
      var userId = securityService.UpdateUser(userModel);
      UpdateContacts(userXml, userId);
      UpdateLogins(userXml, userId);
      UpdateEquipmentAssignments(userId, userXml.EquipmentAssignment);      
      if (userXml.IsBlocked)
      {
        securityService.DeactivateUser(userId, false);
      }
      else
      {
        securityService.ActivateUser(userId, false);
      }
      
      return userStore.GetUser<User>(userId);
    }
    
    /// <summary>
    /// Each contact's type comes from its XML subclass through GetContactType. An unsupported kind
    /// throws there after any earlier contacts in the list were already added.
    /// </summary>
    private void CreateContacts(long userId, ContactXmlCollection contacts)
    {
      foreach (var contact in contacts.InnerList)
      {
        var model = new ContactModel
        {
          Name = contact.Name,
          Type = GetContactType(contact),
          Value = contact.Value
        };
        securityManagmentService.AddContact(userId, model);
      }
    }
    
    private void CreateLogins(long userId, LoginXmlCollection logins)
    {
      foreach (var login in logins.InnerList)
      {
        CreateLogin(userId, login);
      }
    }
    
    /// <summary>
    /// All assignments go to AssignStaff in one call, which gets an empty array when the XML lists
    /// none.
    /// </summary>
    private void CreateEquipmentAssignments(long userId, EquipmentAssignmentXmlCollection assignments)
    {
      var assignmentModels = BuildAssignmentModels(userId, assignments);
      equipmentStaffService.AssignStaff(assignmentModels.ToArray());
    }
    
    /// <summary>
    /// Each XML entry can yield up to three models for the same equipment, one per role flag set.
    /// For example, an entry with AssignAsOperator and AssignAsForeman true gives two models,
    /// Operator and Foreman. AssignAsTechnican maps to the Mechanic role, and equipment is resolved
    /// by name through GetWorkCenterOrThrow.
    /// </summary>
    private static List<EquipmentStaffAssignmentModel> BuildAssignmentModels(long userId, EquipmentAssignmentXmlCollection assignments)
    {
      var assignmentModels = new List<EquipmentStaffAssignmentModel>();
      foreach (var assignment in assignments.InnerList)
      {
        var equipmentId = XmlTaskHelper.GetWorkCenterOrThrow(assignment.Equipment.EquipmentName).Id;
        
        if (assignment.AssignAsOperator)
        {
          assignmentModels.Add(new EquipmentStaffAssignmentModel()
          {
            EquipmentId = equipmentId,
            StaffId = userId,
            StaffType = EquipmentStaffRole.Operator
          });
        }        
        if (assignment.AssignAsForeman)
        {
          assignmentModels.Add(new EquipmentStaffAssignmentModel()
          {
            EquipmentId = equipmentId,
            StaffId = userId,
            StaffType = EquipmentStaffRole.Foreman
          });
        }        
        if (assignment.AssignAsTechnican)
        {
          assignmentModels.Add(new EquipmentStaffAssignmentModel()
          {
            EquipmentId = equipmentId,
            StaffId = userId,
            StaffType = EquipmentStaffRole.Mechanic
          });
        }
      }
      
      return assignmentModels;
    }
    
    /// <summary>
    /// Compares this user's stored assignments with the XML set by (equipment id, role) pair. For
    /// example, stored {A/Operator, B/Foreman} and XML {A/Operator, C/Mechanic} adds C/Mechanic.
    /// With Put, B/Foreman is also cancelled; otherwise it stays.
    /// </summary>
    private void UpdateEquipmentAssignments(long userId, EquipmentAssignmentXmlCollection assignments)
    {
      var assignedEquipment = equipmentStaffService.Get().Where(a => a.Staff.Id == userId).ToArray();
      var assignmentsXml = BuildAssignmentModels(userId, assignments);
      var assignmentsToAdd = assignmentsXml.Where(a => assignedEquipment.Any(aa => aa.Equipment.Id == a.EquipmentId && aa.StaffRole.Value == a.StaffType) == false).ToArray();
      // Cancellation runs before the new assignments are added.
      if (assignments.UpdateMethod == ObjectUpdateMethod.Put)
      {
        var toCancel = assignedEquipment.Where(a => assignmentsXml.Any(aa => a.Equipment.Id == aa.EquipmentId && a.StaffRole.Value == aa.StaffType) == false).Select(a => a.Id).ToArray();
        equipmentStaffService.CancelStaffAssignments(toCancel);
      }
      equipmentStaffService.AssignStaff(assignmentsToAdd);
    }
    
    /// <summary>
    /// RFID logins are stored as barcode logins; a login of any other subclass falls through the
    /// switch and is skipped.
    /// </summary>
    private void CreateLogin(long userId, LoginBaseXml login)
    {
      switch (login)
      {
        case FormLoginXml formLoginXml:
          AddFormLogin(userId, formLoginXml);
          break;
        
        case RFIDLoginXml rfidLoginXml:
          AddBarcodeLogin(userId, rfidLoginXml);
          break;
        
        case ADLoginXml adLoginXml:
          AddADLogin(userId, adLoginXml);
          break;
      }
    }
    
    /// <summary>
    /// The list starts as all stored logins, and every stored login matched by an XML entry is
    /// removed from it. What remains afterwards is the set the XML did not mention, which Put
    /// deletes.
    /// </summary>
    private void UpdateLogins(UserDataXml userXml, long userId)
    {
      var logins = securityManagmentService.GetLogins(userId).ToList();
      foreach (var newLogin in userXml.Logins.InnerList)
      {
        switch (newLogin)
        {
          case FormLoginXml formLogin:
            {
              // Form logins match on login name; a match only gets its password replaced.
              var existedLogin = logins.FirstOrDefault(l => l.ProviderKey == formLogin.Login && l.ProviderName == FormLogin.FormLoginProviderName);
              if (existedLogin != null)
              {
                securityManagmentService.UpdatePassword(existedLogin.Id, formLogin.Password);
                logins.Remove(existedLogin);
              }
              else
              {
                AddFormLogin(userId, formLogin);
              }
            }
            break;
          
          case RFIDLoginXml rfidLogin:
          {
            // Matched by provider alone: the first stored barcode login, whatever its code,
            // receives the new code. If that login is not a BarcodeLoginModel, a new one is added
            // instead.
            var existedLogin = logins.FirstOrDefault(l => l.ProviderName == BarcodeLogin.BarcodeProviderName) as BarcodeLoginModel;
            if (existedLogin != null)
            {
              existedLogin.Barcode = rfidLogin.Login;
              securityManagmentService.UpdateBarcodeLogin(existedLogin);
              logins.Remove(existedLogin);
            }
            else
            {
              AddBarcodeLogin(userId, rfidLogin);
            }
            break;
          }
          
          case ADLoginXml adLogin:
          {
            // The SID is resolved the same way as in AddADLogin; a stored login with that key
            // needs no change and is just kept.
            var adUsers = GetADUserList();
            var _login = adLogin.Login.ToUpperInvariant();
            var sid = adUsers.FirstOrDefault(u => u.Login?.ToUpperInvariant() == _login || u.Sid?.ToUpperInvariant() == _login)?.Sid ?? _login;
            var existedLogin = logins.FirstOrDefault(l => l.ProviderName == WindowsLogin.WindowsLoginProviderName && l.ProviderKey == sid);
            if (existedLogin != null) 
            {
              logins.Remove(existedLogin);
            }
            else
            {
              securityManagmentService.AddActiveDirectoryLogin(userId, sid);
            }
            break;
          }
        }
      }
      // Without Put, stored logins absent from the XML are left in place.
      if (userXml.Logins.UpdateMethod == ObjectUpdateMethod.Put)
      {
        logins.ForEach(l => securityManagmentService.RemoveLogin(l.Id));
      }
    }
    
    /// <summary>
    /// Matching has three steps. An exact (type, value, name) match is kept untouched. Otherwise a
    /// contact of the same type sharing either value or name is updated in place; for example, name
    /// N with value V1 becomes N with V2. Otherwise a new contact is added. Unlike CreateContacts,
    /// the type is read from the XML contact's Type property.
    /// </summary>
    private void UpdateContacts(UserDataXml userXml, long userId)
    {
      var contacts = securityDataService.GetUserContacts(userId).ToList();
      foreach (var contact in userXml.Contacts.InnerList)
      {
        var existingContact = contacts.FirstOrDefault(c => c.Type == contact.Type && c.Value == contact.Value && c.Name == contact.Name);
        if (existingContact != null)
        {
          contacts.Remove(existingContact);
          continue;
        }
        existingContact = contacts.FirstOrDefault(c => c.Type == contact.Type && (c.Value == contact.Value || c.Name == contact.Name));
        if (existingContact != null)
        {
          existingContact.Value = contact.Value;
          existingContact.Name = contact.Name;
          securityManagmentService.UpdateContact(existingContact);
          contacts.Remove(existingContact);
          continue;
        }
        var model = new ContactModel
        {
          Name = contact.Name,
          Value = contact.Value,
          Type = contact.Type
        };
        securityManagmentService.AddContact(userId, model);
      }
      // Contacts that neither matched nor were updated are still in the list and are removed only
      // under Put.
      if (userXml.Contacts.UpdateMethod == ObjectUpdateMethod.Put)
      {
        contacts.ForEach(cc => securityManagmentService.RemoveContact(cc.Id));
      }
    }
    
    /// <summary>
    /// The input is compared case-insensitively with both account name and SID. If no AD user
    /// matches, the upper-cased input itself is stored as the key.
    /// </summary>
    private void AddADLogin(long userId, ADLoginXml ad)
    {
      var adUsers = GetADUserList();
      var login = ad.Login.ToUpperInvariant();
      var sid = adUsers.FirstOrDefault(u=>u.Login?.ToUpperInvariant() == login || u.Sid?.ToUpperInvariant() == login)?.Sid ?? login;
      securityManagmentService.AddActiveDirectoryLogin(userId, sid);
    }
    
    /// <summary>
    /// RFID data is kept as a barcode login whose Barcode holds the XML login value.
    /// </summary>
    private void AddBarcodeLogin(long userId, RFIDLoginXml barcode)
    {
      var model = new BarcodeLoginModel
      {
        Barcode = barcode.Login,
        ProviderKey = "",
        ProviderName = BarcodeLogin.BarcodeProviderName
      };
      securityManagmentService.AddBarcodeLogin(userId, model);
    }
    
    /// <summary>
    /// A blank or whitespace password means no form login is created at all. Otherwise the login is
    /// created first, and its returned id is then used to set the password.
    /// </summary>
    private void AddFormLogin(long userId, FormLoginXml form)
    {
      if (string.IsNullOrWhiteSpace(form.Password))
      {
        return;
      }
      var model = new FormLoginModel
      {
        ProviderKey = form.Login,
        ProviderName = FormLogin.FormLoginProviderName,
        NeverExpired = true,
        PasswordMustBeChanged = false
      };
      var loginId = securityManagmentService.AddFormLogin(userId, model).Id;
      securityManagmentService.UpdatePassword(loginId, form.Password);
    }
    
    /// <summary>
    /// Cache shared by AddADLogin and UpdateLogins; it is reloaded when empty or when the last load
    /// is older than userList_StoreTime.
    /// </summary>
    private ActiveDirectoryUser[] userListStore;
    private DateTimeOffset userList_LastRefreshTime = DateTimeOffset.MinValue;
    private TimeSpan userList_StoreTime = TimeSpan.FromMinutes(10);
    
    /// <summary>
    /// The first call always loads, because the store starts null and the refresh time starts at
    /// MinValue.
    /// </summary>
    private ActiveDirectoryUser[] GetADUserList()
    {
      if (userListStore == null || DateTimeOffset.Now - userList_LastRefreshTime > userList_StoreTime)
      {
        userListStore = securityDataService.GetActiveDirectoryUserList();
        userList_LastRefreshTime = DateTimeOffset.Now;
      }
      return userListStore;
    }
    
    /// <summary>
    /// Maps each supported XML contact subclass to its ContactType; any other subclass throws
    /// NotSupportedException.
    /// </summary>
    private ContactType GetContactType(ContactBaseXml contact)
    {
      return contact switch
      {
        EmailContactXml _ => ContactType.Email,
        PhoneContactXml _ => ContactType.Phone,
        TelegramContactXml _ => ContactType.Telegram,
        YandexContactXml _ => ContactType.Yandex,
        ChatContactXml _ => ContactType.Chat,
        WebContactXml _ => ContactType.WebSite,
        SocialNetworkContactXml _ => ContactType.SocialNetwork,
        _ => throw new NotSupportedException(contact.GetType().Name)
      };
    }
    
    /// <summary>
    /// The four services are required and rejected when null; userStore is stored as passed.
    /// </summary>
    public SecurityTaskHandler(XmlTaskResultSerializer resultSerializer, IUserStore userStore, ISecurityService securityService, ISecurityDataService securityDataService,
      ISecurityManagmentService securityManagmentService, IEquipmentStaffService equipmentStaffService)
      : base(resultSerializer)
    {
      this.userStore = userStore;
      this.securityService = securityService ?? throw new ArgumentNullException(nameof(securityService));
      this.securityDataService = securityDataService ?? throw new ArgumentNullException(nameof(securityDataService));
      this.securityManagmentService = securityManagmentService ?? throw new ArgumentNullException(nameof(securityManagmentService));
      this.equipmentStaffService = equipmentStaffService ?? throw new ArgumentNullException(nameof(equipmentStaffService));
    }
  }
}
