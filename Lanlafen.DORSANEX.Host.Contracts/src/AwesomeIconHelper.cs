/*
 * Builds lookup tables between FontAwesomeIcon members and their CSS class strings once, in the
 * static constructor, by reading IconIdAttribute through reflection. GetIcon maps an id, a short
 * class or a full class back to a member, and returns None for blank or unknown text. The other
 * two methods return an empty string for unmarked members.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public static class AwesomeIconHelper
{
    private static readonly Dictionary<string, FontAwesomeIcon> iconByString = new Dictionary<string, FontAwesomeIcon>();
    private static readonly Dictionary<FontAwesomeIcon, string> classByIcon = new Dictionary<FontAwesomeIcon, string>();
    private static readonly Dictionary<FontAwesomeIcon, string> fullClassByIcon = new Dictionary<FontAwesomeIcon, string>();

    public static FontAwesomeIcon GetIcon(string icon)
        => !string.IsNullOrWhiteSpace(icon) && iconByString.TryGetValue(icon, out var awesomeIcon)
            ? awesomeIcon
            : FontAwesomeIcon.None;

    public static string GetClass(FontAwesomeIcon icon)
        => classByIcon.TryGetValue(icon, out var @class)
            ? @class
            : string.Empty;

    public static string GetFullClass(FontAwesomeIcon icon)
        => fullClassByIcon.TryGetValue(icon, out var fullClass)
            ? fullClass
            : string.Empty;

    static AwesomeIconHelper()
    {
        // Filtering by field type skips the enum's value__ instance field, so only the enum
        // members are visited.
        foreach (var field in typeof(FontAwesomeIcon).GetFields().Where(x => x.FieldType == typeof(FontAwesomeIcon)))
        {
            var key = field.Name;
            var value = (FontAwesomeIcon)Enum.Parse(typeof(FontAwesomeIcon), key);
            var iconId = field.GetCustomAttributes(typeof(IconIdAttribute), false).OfType<IconIdAttribute>().FirstOrDefault();
            if (iconId == null)
                continue;
            
            // Only the first attribute counts. The id, the 'fa-' form and the 'fa fa-' form all
            // point to this member, and a later member with a colliding key overwrites the entry.
            iconByString[iconId.Id] =
                iconByString[iconId.Class] =
                    iconByString[iconId.FullClass] =
                        value;
            classByIcon[value] = iconId.Class;
            fullClassByIcon[value] = iconId.FullClass;
        }
    }
}
