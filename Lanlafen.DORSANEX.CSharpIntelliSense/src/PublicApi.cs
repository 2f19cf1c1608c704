/*
 * Immutable records that carry signature-help results: one signature's label, documentation and
 * parameters, and a response that groups signatures with a version number and the active signature
 * and parameter positions. Each record uses an explicit constructor plus init-only properties over
 * readonly fields, so generated record equality compares those fields; array fields compare by
 * reference, not by their elements.
 */
namespace Lanlafen.DORSANEX.CSharpIntelliSense;

public sealed record ScriptSignature
{
    private readonly string label;
    private readonly string documentation;
    private readonly ScriptParameter[] parameters;

    /// <summary>
    /// Constructor parameters share the property names, so callers can pass them by name like a
    /// positional record.
    /// </summary>
    public ScriptSignature(string Label, string Documentation, ScriptParameter[] Parameters)
    {
        label = Label;
        documentation = Documentation;
        // The array is stored as given, so later changes to the caller's array are visible through
        // Parameters.
        parameters = Parameters;
    }

    public string Label
    {
        get => label;
        init => label = value;
    }

    public string Documentation
    {
        get => documentation;
        init => documentation = value;
    }

    public ScriptParameter[] Parameters
    {
        get => parameters;
        init => parameters = value;
    }
}

public sealed record ScriptSignatureHelp
{
    /// <summary>
    /// Values are stored without checks, so neither index is validated against the length of
    /// Signatures.
    /// </summary>
    private readonly int version;
    private readonly ScriptSignature[] signatures;
    private readonly int activeSignature;
    private readonly int activeParameter;

    public ScriptSignatureHelp(int Version, ScriptSignature[] Signatures, int ActiveSignature,
        int ActiveParameter)
    {
        version = Version;
        signatures = Signatures;
        activeSignature = ActiveSignature;
        activeParameter = ActiveParameter;
    }

    public int Version
    {
        get => version;
        init => version = value;
    }

    public ScriptSignature[] Signatures
    {
        get => signatures;
        init => signatures = value;
    }

    public int ActiveSignature
    {
        get => activeSignature;
        init => activeSignature = value;
    }

    public int ActiveParameter
    {
        get => activeParameter;
        init => activeParameter = value;
    }
}
