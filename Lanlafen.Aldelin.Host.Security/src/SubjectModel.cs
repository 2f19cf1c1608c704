/*
 * Common subject fields, namely id, SID and display name, copied from a Subject or from another
 * model; the protected copy constructor backs UserModel.Clone.
 */
namespace Lanlafen.Aldelin.Host.Security
{
  public class SubjectModel
  {
    public long Id { get; set; }

    public string SID { get; set; }

    public string DisplayName { get; set; }

    public SubjectModel()
    {
    }

    /// <inheritdoc />
    public SubjectModel(Subject subject)
    {
      Id          = subject.Id;
      SID         = subject.SID;
      DisplayName = subject.DisplayName;
    }

    protected SubjectModel(SubjectModel subjectModel)
    {
      Id          = subjectModel.Id;
      SID         = subjectModel.SID;
      DisplayName = subjectModel.DisplayName;
    }
  }
}
