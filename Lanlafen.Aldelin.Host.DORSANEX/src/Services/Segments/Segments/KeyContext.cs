/*
 * Pairs a string key with an untyped value. The generic subclass also keeps a typed Value, while
 * its base Context holds either that same value or a separate raw form passed to the constructor.
 * PeriodContext stores these entries by Key.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments
{
    public class KeyContext
    {
        public string Key { get; set; }
        public object Context { get; set; }

        /// <summary>
        /// A plain cast of Context, so a stored value of another type throws InvalidCastException.
        /// </summary>
        public virtual T GetValue<T>()
        {
            return (T)Context;
        }

        public override string ToString()
        {
            return $"{Key}: {Context}";
        }

        public KeyContext(string key, object context)
        {
            Key = key;
            Context = context;
        }
    }

    public class KeyContext<T> : KeyContext
    {
        public T Value { get; set; }

        public override string ToString()
        {
            return $"{Key}: {Value}";
        }

        public KeyContext(string key, T value, object rawValue)
            : base(key, rawValue)
        {
            Value = value;
        }

        public KeyContext(string key, T value)
            : base(key, value)
        {
            Value = value;
        }
    }
}
