namespace Lanlafen.DORSANEX.FileManager;

/// <summary>
/// What one piece of a text diff does: removed from the first text, added in the second, or the same
/// in both.
/// </summary>
public enum Operation
{
    DELETE,
    INSERT,
    EQUAL
}
