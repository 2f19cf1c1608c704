/*
 * Holds one named variable's state for a run: its value, the source id that set it, and whether
 * two different sources set it. It counts as evaluated once it has a non-empty source id or holds
 * an Exception. A failure is stored as the value itself and stays until Clear.
 */
namespace Lanlafen.DORSANEX.FormulaEvaluations;

public class VariableContext
{
  public readonly string Name;

  private Guid sourceIdentifier = Guid.Empty;

  private object? value;
  internal bool HasAmbiguousSource { get; private set; }

  /// <summary>
  /// Throws if the variable has not been evaluated.
  /// </summary>
  public object? Value => IsEvaluated ? value : throw new Exception($"Tried to access value of [{Name}] variable before it was evaluated.");

  public bool IsEvaluated => (sourceIdentifier != Guid.Empty) || (value is Exception);

  public void Clear()
  {
    this.sourceIdentifier = Guid.Empty;
    this.HasAmbiguousSource = false;
    this.value = null;
  }

  /// <summary>
  /// Once the value is an Exception, later assignments are ignored, so the first failure wins. A
  /// successful value needs a non-empty source id. A second value from a different source marks the
  /// variable ambiguous and replaces the earlier one. A failure stores the exception with an empty
  /// source id.
  /// </summary>
  private void SetAssigned(object? newValue, Guid newSourceIdentifier)
  {
    if (value is Exception)
      return;

    if (newValue is not Exception)
    {
      if (newSourceIdentifier == Guid.Empty)
        throw new Exception($"{nameof(VariableContext)} value cannot be assigned using {nameof(newSourceIdentifier)} = {newSourceIdentifier}");
      if ((newSourceIdentifier != this.sourceIdentifier) && (this.sourceIdentifier != Guid.Empty))
        HasAmbiguousSource = true;
    }
    this.sourceIdentifier = newSourceIdentifier;
    this.value            = newValue;
  }

  public void SetEvaluated(object? newValue, Guid newSourceIdentifier) => SetAssigned(newValue, newSourceIdentifier);
  public void SetFailed(Exception exception) => SetAssigned(exception, Guid.Empty);

  public VariableContext(string name) => Name = name;
}
