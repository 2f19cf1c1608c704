/*
 * Pairs an original value with its modified counterpart for one difference.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProgramDiffModel
{
    public string OriginalValue { get; set; }

    public string ModifiedValue { get; set; }
}
