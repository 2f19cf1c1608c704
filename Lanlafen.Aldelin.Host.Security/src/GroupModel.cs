/*
 * Group view model: the subject fields from SubjectModel plus the group's name and description.
 */
namespace Lanlafen.Aldelin.Host.Security
{
  public class GroupModel: SubjectModel
  {
    public string Name { get; set; }

    public string Description { get; set; }

    /// <inheritdoc />
    public GroupModel(Group group):
      base(group)
    {
      Name = group.Name;
      Description = group.Description;
    }

    public GroupModel()
    {
    }
  }
}
