using Newtonsoft.Json;
using System.Collections.Generic;

namespace DORSANEX.Core.Odata
{
    /// <summary>
    /// Envelope for an OData collection reply; the results array is read from the "Value" property.
    /// </summary>
    public class ODataQueryResponse<TEntity>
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
        public List<TEntity> Entities { get; set; }
    }
}
