/*
 * Links to a control program version and, optionally, a subprogram and its active version, with
 * their names, file names and the version's status. Subprogram ids are nullable for entries
 * without a subprogram.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ParameterSetControlProgramModel
  {
    public long Id { get; set; }

    public long ControlProgramId { get; set; }

    public long ControlProgramVersionId { get; set; }

    public long? SubprogramId { get; set; }

    public long? SubprogramActiveVersionId { get; set; }

    public string ControlProgramVersionName { get; set; }

    public string SubprogramName { get; set; }

    public string ControlProgramFileName { get; set; }

    public string SubprogramFileName { get; set; }

    public Status ControlProgramVersionStatus { get; set; }
  }
}
