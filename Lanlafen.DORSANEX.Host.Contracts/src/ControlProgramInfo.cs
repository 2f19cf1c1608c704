/*
 * Describes one control program: id, source kind, names, comment, optional last change time and
 * acceptance flag.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class ControlProgramInfo
{
    public long Id { get; set; }

    public ControlProgramSource Source { get; set; }

    public string Name { get; set; }

    public string FileName { get; set; }

    public string Comment { get; set; }

    public DateTimeOffset? LastChange { get; set; }

    public bool IsAccepted { get; set; }
}
