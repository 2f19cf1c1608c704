/*
 * Immutable IObjectChanged implementation; its constructor takes the old value first, then the new
 * value.
 */
namespace DORSANEX.Adapter.Contracts
{
    public class ObjectChanged<TObject> : IObjectChanged<TObject>
    {
        public TObject OldValue { get; }
        public TObject NewValue { get; }
        
        public ObjectChanged(TObject oldValue, TObject newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
