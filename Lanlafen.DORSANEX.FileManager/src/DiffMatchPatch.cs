namespace Lanlafen.DORSANEX.FileManager;

/// <summary>
/// Text diff of two program texts: the pieces removed from the first text, added in the second, or the
/// same in both, in order.
/// </summary>
public class DiffMatchPatch
{
    /// <summary>
    /// Diffs <paramref name="text1"/> against <paramref name="text2"/>; with <paramref name="checklines"/>
    /// long texts are first diffed line by line, which is faster and less exact.
    /// </summary>
    public List<Diff> DiffMain(string text1, string text2, bool checklines)
    {
        return new global::DiffMatchPatch.diff_match_patch()
            .diff_main(text1 ?? string.Empty, text2 ?? string.Empty, checklines)
            .Select(diff => new Diff((Operation)diff.operation, diff.text))
            .ToList();
    }
}

/// <summary>
/// One piece of a text diff.
/// </summary>
public class Diff
{
    public Operation operation;

    public string text;

    public Diff(Operation operation, string text)
    {
        this.operation = operation;
        this.text = text;
    }

    public override string ToString()
    {
        return $"Diff({operation},\"{text}\")";
    }
}
