/*
 * Holds a person's id and three name parts. It can be built from either of two user types, with
 * nulls mapped to defaults, and it offers one shared placeholder instance.
 */
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;

public class StaffData
{
    private StaffData(){}

    public StaffData(DorsanexUser staff)
    {
        // A null source gives Id -1 and empty-string names. A single missing name part also
        // becomes an empty string.
        Id = staff?.Id ?? -1;
        FirstName = staff?.Name ?? "";
        SecondName = staff?.Patronymic ?? "";
        LastName = staff?.Surname ?? "";
    }

    public StaffData(User user)
    {
        Id = user?.Id ?? -1;
        FirstName = user?.Name ?? "";
        SecondName = user?.Patronymic ?? "";
        LastName = user?.Surname ?? "";
    }

    /// <summary>
    /// Created on first access and then cached in the static field. Unlike a null source, it has Id
    /// 0 and null second and last names, and only FirstName is set, to a fixed placeholder text.
    /// </summary>
    public static StaffData Empty
    {
        get
        {
            return
                empty ?? (empty = new StaffData { FirstName = "Не известен" }
                );
        }
    }

    public long Id { get; private set; }

    /// <summary>
    /// Имя
    /// </summary>
    public string FirstName { get; private set; }

    /// <summary>
    /// Отчество
    /// </summary>
    public string SecondName { get; private set; }

    /// <summary>
    /// Фамилия
    /// </summary>
    public string LastName { get; private set; }

    public StaffData Foreman { get; }

    private static StaffData empty;
}
