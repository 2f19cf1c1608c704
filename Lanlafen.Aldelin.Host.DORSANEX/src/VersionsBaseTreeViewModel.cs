/*
 * Tree node for version listings. The constructor derives an icon and an inline CSS color from the
 * node type. CreateChild builds a version leaf whose text is the version number followed by an
 * optional parenthesised list of notes. Subclasses fill Items and may override InactiveColor to
 * change how non-active versions are colored.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class VersionsBaseTreeViewModel
{
    public long Id { get; set; }
    public string Text { get; set; }
    public int? VersionNumber { get; set; }
    public Status? VersionStatus { get; set; }
    public VersionsType Type { get; set; }
    public bool IsAccepted { get; set; }
    public string IconSrc { get; set; }
    public string Style { get; set; }
    public IEnumerable<VersionsBaseTreeViewModel> Items { get; set; }
    public IEnumerable<ParameterSetTreeViewModel> ParameterSets { get; set; }

    public VersionsBaseTreeViewModel(long id, string text, VersionsType type, string color = null, bool isAccepted = false)
    {
        Id = id;
        Text = text;
        Type = type;
        IsAccepted = isAccepted;
        IconSrc = GetIconByType(Type).GetFullClass();
        // An explicit color wins over the type's color, so Main with no color gives "color:
        // Indigo;". A type with no mapping and no color gives "color: ;".
        Style = $"color: {color ?? GetColorByType(Type)};";
    }

    public VersionsBaseTreeViewModel()
    {

    }

    private static FontAwesomeIcon GetIconByType(VersionsType type)
    {
        switch (type)
        {
            case VersionsType.Main:
                return FontAwesomeIcon.Book;
            case VersionsType.ControlProgram:
            case VersionsType.Subprogram:
                return FontAwesomeIcon.Hashtag;
            default:
                return default;
        }
    }

    private static string GetColorByType(VersionsType type)
    {
        switch (type)
        {
            case VersionsType.Main:
                return "Indigo";
            case VersionsType.ControlProgram:
            case VersionsType.Subprogram:
                return "OrangeRed";
            default:
                return string.Empty;
        }
    }

    protected VersionsBaseTreeViewModel CreateChild(IEnumerable<string> tokens, Version version)
    {
        // The tokens are copied into a new list before the description is put first, so the
        // caller's sequence is left unchanged.
        if (!string.IsNullOrEmpty(version.VersionDescription))
        {
            var t = tokens.ToList();
            t.Insert(0, version.VersionDescription);
            tokens = t;
        }
        var tail = string.Join(", ", tokens);
        // Version 3 with description "Fix" and token "from A to B" gives "3 (Fix, from A to B)".
        // With no description and no tokens the text is just "3".
        var suffix = tail != string.Empty ? " (" + tail + ")" : "";
        // Only a VersionOfControlProgram carries IsAccepted; any other Version gives false.
        var isAccepted = ((version as VersionOfControlProgram)?.IsAccepted) ?? false;
        // Active versions are ForestGreen, and every other status takes InactiveColor, which a
        // subclass can override.
        return new VersionsBaseTreeViewModel(version.Id, $"{version.VersionNumber}{suffix}", VersionsType.Version, version.VersionStatus == Status.Active ? "ForestGreen" : InactiveColor, isAccepted) 
        {
            VersionNumber = version.VersionNumber,
            VersionStatus = version.VersionStatus,
        };
    }

    protected virtual string InactiveColor => "OrangeRed";
}
