using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Модель пользователя и группы
/// </summary>
public class DorsanexUserAndGroupModel : SubjectModel
{
    /// <summary>
    /// Является ли пользователем
    /// </summary>
    public bool IsUser { get; set; }

    /// <summary>
    /// Фамилия
    /// </summary>
    public string Surname { get; set; }

    /// <summary>
    /// Имя
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Отчество
    /// </summary>
    public string Patronymic { get; set; }

    /// <summary>
    /// Идентификатор должности
    /// </summary>
    public long? PositionId { get; set; }

    /// <summary>
    /// Должность пользователя
    /// </summary>
    public string PositionName { get; set; }

    /// <summary>
    /// Табельный номер пользователя
    /// </summary>
    public string PersonnelNumber { get; set; }

    /// <summary>
    /// Описание
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Parameterless constructor for deserialisation and binding.
    /// </summary>
    public DorsanexUserAndGroupModel() { }

    /// <summary>
    /// Position and personnel number are filled only for DorsanexUser instances; for other users they
    /// stay null.
    /// </summary>
    public DorsanexUserAndGroupModel(User user) : base(user)
    {
        if (user is DorsanexUser dorsanexUser)
        {
            PersonnelNumber = dorsanexUser.PersonnelNumber;
            // A user without a position leaves both PositionName and PositionId null.
            PositionName = dorsanexUser.Position?.Name;
            PositionId = dorsanexUser.Position?.Id;
        }

        IsUser = true;
        Surname = user.Surname;
        Name = user.Name;
        Patronymic = user.Patronymic;        
    }

    /// <summary>
    /// Group models leave the name fields and IsUser unset; IsUser is set only by the user
    /// constructor.
    /// </summary>
    public DorsanexUserAndGroupModel(Group group) : base(group)
    {
        Description = group.Description;
    }
}
