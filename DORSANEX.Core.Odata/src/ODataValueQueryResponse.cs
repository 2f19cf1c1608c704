using Newtonsoft.Json;

namespace DORSANEX.Core.Odata
{
    /// <summary>
    /// Envelope for an OData reply carrying a single value under "Value", such as a count.
    /// </summary>
    public class ODataValueQueryResponse<TValue>
    {
        /// <summary>
        /// OData metadata object
        /// </summary>
        [JsonProperty("@odata.context")]
        public string Metadata { get; set; }

        /// <summary>
        /// Query results
        /// </summary>
        [JsonProperty("Value")]
        public TValue Value { get; set; }
    }
}
