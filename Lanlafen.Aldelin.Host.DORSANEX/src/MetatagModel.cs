/*
 * Pairs a tag code with an optional value that may be null.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    #nullable enable
    public class MetatagModel
    {
        public string Code { get; set; }

        public string? Value { get; set; }
    }
}
