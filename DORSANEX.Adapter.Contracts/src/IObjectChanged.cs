/*
 * Read-only pair of new and old values, covariant in TObject.
 */
namespace DORSANEX.Adapter.Contracts
{
    public interface IObjectChanged<out TObject>
    {
        TObject NewValue { get; }
        TObject OldValue { get; }
    }
}
