/*
 * A value with an Id and a Title, compared by both. Two instances whose Ids are both null count as
 * equal.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EnumInfo
{
    public object Id { get; set; }

    public string Title { get; set; }

    public override string ToString() => $"({Id}, {Title})";

    protected bool Equals(EnumInfo other)
    {
        // When both Ids are null, Title is not compared.
        if (Id == null && other.Id == null)
            return true;

        return object.Equals(Id, other.Id) && string.Equals(Title, other.Title);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != this.GetType()) return false;
        return Equals((EnumInfo)obj);
    }

    /// <summary>
    /// The hash uses Id when it is set, otherwise Title, otherwise 0.
    /// </summary>
    public override int GetHashCode() => Id?.GetHashCode() ?? Title?.GetHashCode() ?? 0;
}
