/*
 * Pairs a dependent argument name with its typed value type and gives the pair value equality.
 * Equals and the == and != operators count two instances as equal when both names and both types
 * compare equal, and GetHashCode adds the hash codes of the two parts.
 */
namespace Lanlafen.DORSANEX.Contracts
{
  public class DependentArgumentInfo
  {
    #region Properties

    public string DependentArgumentName { get; set; }

    public TypedValueTypeInfo DependentArgumentType { get; set; }

    #endregion

    #region Equals methods

    public override bool Equals(object obj)
    {
      var item = obj as DependentArgumentInfo;

      // The cast selects the overloaded operator below, whose reference and null checks answer
      // before Equals is reached, so the comparison does not recurse.
      if (item == (DependentArgumentInfo)null) {
        return false;
      }

      return (item.DependentArgumentName == DependentArgumentName) && (item.DependentArgumentType == DependentArgumentType);
    }

    public override int GetHashCode()
    {
      return DependentArgumentName.GetHashCode() + DependentArgumentType.GetHashCode();
    }

    public static bool operator ==(DependentArgumentInfo a, DependentArgumentInfo b)
    {
      if (ReferenceEquals(a, b)) {
        return true;
      }

      if ((object)a == null || (object)b == null) {
        return false;
      }

      return a.Equals(b);
    }

    public static bool operator !=(DependentArgumentInfo a, DependentArgumentInfo b)
    {
      return !(a == b);
    }

    #endregion
  }
}
