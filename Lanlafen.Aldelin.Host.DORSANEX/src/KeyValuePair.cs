/*
 * A plain string pair; Key is not nullable, Value may be null.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    #nullable enable
    public class KeyValuePair
    {
        public string Key { get; set; }

        public string? Value { get; set; }
    }
}
