/*
 * Object type with a title and an icon; IconSrc derives the full CSS class from Icon.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class DorsanexObjectTypeModel
{
    public int TypeId { get; set; }
    public string TypeTitle { get; set; }
    public FontAwesomeIcon Icon { get; set; }
    public string IconSrc => Icon.GetFullClass();
}
