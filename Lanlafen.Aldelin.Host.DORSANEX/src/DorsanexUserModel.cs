using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Модель пользователя
/// </summary>
[JsonExcludeTypeInfo]
public class DorsanexUserModel : UserModel
{
    /// <summary>
    /// Табельный номер пользователя
    /// </summary>
    public string PersonnelNumber { get; set; }

    /// <summary>
    /// Должность пользователя
    /// </summary>
    public string PositionName { get; set; }

    /// <summary>
    /// Ид должности
    /// </summary>
    public long? PositionId { get; set; }

    /// <summary>
    /// Является ли пользователь предопределенным
    /// </summary>
    public bool IsSystemUser { get; set; }

    /// <summary>
    /// Parameterless constructor for deserialisation and binding.
    /// </summary>
    public DorsanexUserModel() { }

    public DorsanexUserModel(User user) : base(user)
    {
        // Only DorsanexUser carries personnel and position data; other User types leave these null.
        if (user is DorsanexUser dorsanexUser)
        {
            PersonnelNumber = dorsanexUser.PersonnelNumber;
            PositionName = dorsanexUser.Position?.Name;
            PositionId = dorsanexUser.Position?.Id;
        }        

        Surname = user.Surname;
        Name = user.Name;
        Patronymic = user.Patronymic;
        // Read through the Subject type, so the Subject member is used even if User declares its
        // own DisplayName.
        DisplayName = ((Subject)user).DisplayName;
        Language = user.Language;
        IsSystemUser = user.IsSystemUser;
    }
}
