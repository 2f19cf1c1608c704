/*
 * Models that carry a free-form extra-field dictionary, serialized with a verbatim dictionary
 * converter.
 */
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IExtraFieldsModel
{
    [JsonConverter(typeof(VerbatimDictionaryConverter<string, object>))]
    Dictionary<string, object> ExtraFields { get; set; }
}
