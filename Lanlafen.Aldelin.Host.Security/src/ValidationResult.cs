/*
 * Wraps a copied list of error messages. Success means the list is empty.
 */
namespace Lanlafen.Aldelin.Host.Security;

public class ValidationResult
{
    private List<string>? errors;

    public bool Succeeded => errors?.Count == 0;

    public IEnumerable<string> Errors => errors!;

    public ValidationResult(IEnumerable<string> errors)
    {
        this.errors = errors.ToList();
    }
}
