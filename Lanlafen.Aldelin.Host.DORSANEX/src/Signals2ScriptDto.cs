/*
 * Describes where a script's code comes from: SourceType chooses between text held in ScriptText
 * and a location in SourceValue, and ScriptUpdated carries a timestamp. Equals and GetHashCode
 * give value equality over the source fields.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2ScriptDto
{
    #region Properties

    public Signals2SourceType SourceType { get; set; }

    /// <summary>
    /// String.Empty or path or URL
    /// </summary>
    public string SourceValue { get; set; }

    /// <summary>
    /// String.Empty or script text
    /// </summary>
    public string ScriptText { get; set; }

    public DateTime? ScriptUpdated { get; set; }
    #endregion Properties

    #region .ctor

    public Signals2ScriptDto() { }

    public Signals2ScriptDto(Signals2Script entity)
    {
        SourceValue = entity.SourceValue;
        SourceType = entity.SourceType;
        ScriptText = entity.ScriptText;
        ScriptUpdated = entity.ScriptUpdated;
    }

    public Signals2ScriptDto(Signals2ScriptDto dto)
    {
        SourceValue = dto.SourceValue;
        SourceType = dto.SourceType;
        ScriptText = dto.ScriptText;
        ScriptUpdated = dto.ScriptUpdated;
    }
    #endregion .ctor

    #region Methods

    public override bool Equals(object obj)
    {
        if (obj is null) return false;
        // Requires an exact type match, so a subclass instance never equals a base instance even
        // when the fields match.
        if (GetType() != obj.GetType()) return false;
        if (ReferenceEquals(this, obj)) return true;

        // ScriptUpdated is left out, so two DTOs with the same text, type and location are equal
        // whatever their timestamps. Strings compare ordinally, so a change of case alone makes
        // them unequal.
        return obj is Signals2ScriptDto dto
            && string.Equals(ScriptText, dto.ScriptText, StringComparison.Ordinal)
            && SourceType == dto.SourceType
            && string.Equals(SourceValue, dto.SourceValue, StringComparison.Ordinal);
    }

    public override int GetHashCode()
    {
        // Hashes the same three fields as Equals so that equal objects get equal hashes; the
        // default comparer gives 0 for a null string, and overflow wraps under the default
        // unchecked arithmetic.
        int hashCode = -1768644089;
        hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ScriptText);
        hashCode = hashCode * -1521134295 + SourceType.GetHashCode();
        hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(SourceValue);
        return hashCode;
    }
    #endregion Methods
}
