/*
 * Defines a stored user that adds a position and a required personnel number to User, hands out
 * the inherited login and contact sets, and copies names from a UserModel when built.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// The index is non-unique, so users may share a personnel number.
  /// </summary>
  [Index("PersonnelNumber", Unique = false)]
  public class DorsanexUser : User, IDisplaysText
  {
    #region Properties

    [Title("title_position")]
    [Field]
    public ReferenceBookOfPositions Position { get; set; }

    /// <summary>
    /// The internal setter leaves the constructor as the only public way to set the number.
    /// </summary>
    [Title("title_personnelNumber")]
    [Field]
    [NotNullConstraint]
    public string PersonnelNumber { get; internal set; }

    #endregion

    #region Methods

    /// <summary>
    /// Возвращает коллекцию "логинов" пользователя.
    /// </summary>
    public EntitySet<Login> GetLogins()
    {
      return Logins;
    }

    /// <summary>
    /// Возвращает коллекцию контактной информации пользователя.
    /// </summary>
    public EntitySet<Contact> GetContacts()
    {
      return Contacts;
    }

    /// <summary>
    /// Возвращает текстовое отображение пользователя.
    /// </summary>
    public string GetDisplayText()
    {
      return DisplayName;
    }

    #endregion

    #region Construction

    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="userModel">Модель.</param>
    /// <param name="sid">Security identifier.</param>
    /// <param name="personnelNumber">Табельный номер.</param>
    public DorsanexUser(UserModel userModel, string sid, string personnelNumber) : base(sid)
    {
      // A null model, or one without a display name, gets a new GUID string as its name, so
      // DisplayName is never null; surname, name and patronymic may stay null.
      userModel ??= new UserModel {DisplayName = Guid.NewGuid().ToString()};
      userModel.DisplayName ??= Guid.NewGuid().ToString();

      DisplayName = userModel.DisplayName;
      Surname = userModel.Surname;
      Name = userModel.Name;
      Patronymic = userModel.Patronymic;
      PersonnelNumber = personnelNumber;
    }
    
    #endregion
  }
}
