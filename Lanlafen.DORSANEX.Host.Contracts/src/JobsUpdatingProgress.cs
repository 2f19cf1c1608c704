/*
 * Reports whether jobs are being updated, together with an integer progress value.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class JobsUpdatingProgress
{
    public bool IsUpdating { get; set; }
    public int Progress { get; set; }
}
