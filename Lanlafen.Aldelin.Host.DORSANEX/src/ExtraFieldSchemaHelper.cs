/*
 * Turns the extra-field definitions returned for an owner type into plain models holding name,
 * caption and field type.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class ExtraFieldSchemaHelper
{
    public static IEnumerable<ExtraFieldModel> GetExtraFieldSchema(this IExtraFieldsService extraFieldsService, ExtraFieldOwnerType ownerType)
    {
        // ToArray evaluates the mapping once, so callers can enumerate the result repeatedly.
        return extraFieldsService.GetByOwnerFromDomain(ownerType).Select(MapExtraFieldModel).ToArray();
    }

    private static ExtraFieldModel MapExtraFieldModel((ExtraFieldDto, Type) tuple)
    {
        return new ExtraFieldModel
        {
            Name = tuple.Item1.Name,
            Caption = tuple.Item1.Caption,
            Type = tuple.Item1.Type
        };
    }
}

public class ExtraFieldModel
{
    public string Name { get; set; }
    public string Caption { get; set; }
    public ExtraFieldType Type { get; set; }
}
