/*
 * Snapshot of a script's runtime status: compile and work flags, an optional state with its time
 * and text, a common assembly number and a recompile flag. Equals and GetHashCode give value
 * equality over every property.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2StateDto
{
    #region Properties

    public bool IsCompile { get; set; }
    public bool IsWork { get; set; }

    public Signals2State? State { get; set; }
    public DateTime? StateTime { get; set; }
    public string StateInfo { get; set; }

    public int? CommonAssemblyNumber { get; set; }
    public bool NeedRecompile { get; set; }
    #endregion Properties

    #region Methods

    public override bool Equals(object obj)
    {
        if (obj is null) return false;
        // Requires an exact type match, so a subclass never equals a base instance.
        if (GetType() != obj.GetType()) return false;
        if (ReferenceEquals(this, obj)) return true;

        // Every property takes part, StateTime included, so the same state reached at another
        // moment counts as different. Nullable members compare equal when both are null, and
        // StateInfo compares ordinally.
        return obj is Signals2StateDto dto 
            && IsCompile == dto.IsCompile
            && IsWork == dto.IsWork
            && State == dto.State
            && StateTime == dto.StateTime
            && string.Equals(StateInfo, dto.StateInfo, StringComparison.Ordinal)
            && CommonAssemblyNumber == dto.CommonAssemblyNumber
            && NeedRecompile == dto.NeedRecompile;
    }

    public override int GetHashCode()
    {
        // Combines all seven properties in the same order as Equals so that equal objects hash
        // alike.
        int hashCode = 1755389463;
        hashCode = hashCode * -1521134295 + IsCompile.GetHashCode();
        hashCode = hashCode * -1521134295 + IsWork.GetHashCode();
        // A null nullable hashes to 0, so a missing State, StateTime or CommonAssemblyNumber adds
        // nothing beyond the multiply.
        hashCode = hashCode * -1521134295 + State.GetHashCode();
        hashCode = hashCode * -1521134295 + StateTime.GetHashCode();
        hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(StateInfo);
        hashCode = hashCode * -1521134295 + CommonAssemblyNumber.GetHashCode();
        hashCode = hashCode * -1521134295 + NeedRecompile.GetHashCode();
        return hashCode;
    }
    #endregion Methods
}
