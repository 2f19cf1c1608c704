/*
 * User view model that adds name parts, language and a blocked flag; Clone makes a field-by-field
 * copy through the private copy constructor.
 */
namespace Lanlafen.Aldelin.Host.Security
{
  public class UserModel: SubjectModel
  {
    public string Surname { get; set; }

    public string Name { get; set; }

    public string Patronymic { get; set; }

    public string Language { get; set; }

    public bool Blocked { get; set; }

    public UserModel Clone()
    {
      // The strings are immutable, so sharing them still gives a copy that can be changed on its
      // own.
      return new(this);
    }

    private UserModel(UserModel userModel):
      base(userModel)
    {
      Surname = userModel.Surname;
      Name = userModel.Name;
      Patronymic = userModel.Patronymic;
      Language = userModel.Language;
      Blocked     = userModel.Blocked;
    }

    public UserModel()
    {
    }

    /// <inheritdoc />
    public UserModel(User user) :
      base(user)
    {
      Surname = user.Surname;
      Name = user.Name;
      Patronymic = user.Patronymic;
      Language = user.Language;
      // Blocked mirrors the user's Deactivated flag.
      Blocked = user.Deactivated;
    }

  }
}
