/*
 * Wraps a value produced by a generator, turning any exception during generation into the shared
 * Invalid instance; the private constructor leaves Create and Invalid as the only sources of
 * instances.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SourceProviderSettings
    {
        public static SourceProviderSettings Invalid { get; }
        = new SourceProviderSettings() { IsInvalid = true };

        private object value;
        public bool IsInvalid { get; private set; }
        /// <summary>
        /// Check IsInvalid first: Invalid holds null, so the cast yields null for reference types
        /// and throws for value types.
        /// </summary>
        public T GetValue<T>() => (T)value;

        public static SourceProviderSettings Create<T>(Func<T> generator)
        {
            try
            {
                var val = generator();
                return new SourceProviderSettings()
                {
                    value = val
                };
            }
            catch (Exception)
            {
                return Invalid;
            }
        }

        private SourceProviderSettings() { }
    }
}
