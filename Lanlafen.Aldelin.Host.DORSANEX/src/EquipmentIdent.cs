/*
 * Equipment reference whose equality and hash code use only Id, so items with the same Id but
 * different names match as set or dictionary keys.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentIdent
{
    public long Id { get; set; }

    public string Name { get; set; }

    public override int GetHashCode() => Id.GetHashCode();

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        var ident = obj as EquipmentIdent;
        return ident is not null && ident.Id == Id;
    }
}
