/*
 * Immutable triple of accepted, undefined and rejected amounts with value equality, component-wise
 * arithmetic and implicit conversion to and from the mutable QuantityModel. Equality and hashing
 * use all three components, and + and - always return a new instance.
 */
namespace Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;

public class Quantity : IEquatable<Quantity>
{
    public static Quantity Empty = new Quantity(decimal.Zero, decimal.Zero, decimal.Zero);

    private readonly decimal acceptedQuantity;
    private readonly decimal unknowQuantity;
    private readonly decimal rejectedQuantity;

    public decimal Accepted => acceptedQuantity;
    public decimal Undefined => unknowQuantity;
    public decimal Rejected => rejectedQuantity;

    /// <summary>
    /// Both conversions copy the three amounts and dereference their argument, so a null source
    /// throws NullReferenceException.
    /// </summary>
    public static implicit operator Quantity(QuantityModel value) => new Quantity(value.Accepted, value.Undefined, value.Rejected);

    public static implicit operator QuantityModel(Quantity value) => new QuantityModel
    {
        Accepted = value.Accepted,
        Undefined = value.Undefined,
        Rejected = value.Rejected
    };

    /// <summary>
    /// Two nulls are equal and one null is unequal. Otherwise all components must match, so
    /// 1.0m/0/0 == 1m/0/0 is true, because decimals compare by value.
    /// </summary>
    public static bool operator ==(Quantity x, Quantity y)
    {
        return 
            ReferenceEquals(x, null) ? ReferenceEquals(y, null) : 
            !ReferenceEquals(y, null) && x.Accepted == y.Accepted && x.Undefined == y.Undefined && x.Rejected == y.Rejected;
    }

    public static bool operator !=(Quantity x, Quantity y)
    {
        return !(x == y);
    }

    /// <summary>
    /// These operators skip the null check that == has. Subtraction can go negative, e.g. 5/1/0 -
    /// 2/0/1 gives 3/1/-1.
    /// </summary>
    public static Quantity operator +(Quantity x, Quantity y)
    {
        return new Quantity(x.Accepted + y.Accepted, x.Undefined + y.Undefined, x.Rejected + y.Rejected);
    }

    public static Quantity operator -(Quantity x, Quantity y)
    {
        return new Quantity(x.Accepted - y.Accepted, x.Undefined - y.Undefined, x.Rejected - y.Rejected);
    }

    public bool IsEmpty => Accepted == decimal.Zero && Undefined == decimal.Zero && Rejected == decimal.Zero;

    public bool Equals(Quantity other) 
    {
        if (ReferenceEquals(other, null)) 
            return false; 
        if (ReferenceEquals(this, other)) 
            return true;
        return Accepted == other.Accepted && Undefined == other.Undefined && Rejected == other.Rejected;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        return obj.GetType() == GetType() && Equals((Quantity)obj);
    }

    /// <summary>
    /// Only the floored integer parts feed the hash, so 1.2/0/0 and 1.7/0/0 collide while equal
    /// values still hash alike. A component outside int range throws OverflowException.
    /// </summary>
    public override int GetHashCode()
        => ((int) Math.Floor(Accepted) * 397 ^ (int) Math.Floor(Undefined)) * 397 ^ (int) Math.Floor(Rejected);

    public override string ToString()
    {
        return $"{Accepted}/{Undefined}/{Rejected}";
    }

    public Quantity(decimal acceptedQuantity, decimal unknowQuantity, decimal rejectedQuantity)
    {
        this.acceptedQuantity = acceptedQuantity;
        this.unknowQuantity = unknowQuantity;
        this.rejectedQuantity = rejectedQuantity;
    }

    /// <summary>
    /// Puts the whole count into the component chosen by the mark, e.g. (4, Rejected) gives 0/0/4.
    /// Any other mark value throws.
    /// </summary>
    public Quantity(decimal count, ReleaseQualityMark mark)
    {
        acceptedQuantity = unknowQuantity = rejectedQuantity = 0;
        switch (mark)
        {
            case ReleaseQualityMark.Undefined: unknowQuantity = count; break;
            case ReleaseQualityMark.Accepted: acceptedQuantity = count; break;
            case ReleaseQualityMark.Rejected: rejectedQuantity = count; break;
            default:
                throw new ArgumentOutOfRangeException(nameof(mark), mark, null);
        }
    }
}
