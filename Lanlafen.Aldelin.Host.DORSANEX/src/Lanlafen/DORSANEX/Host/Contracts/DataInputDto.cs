/*
 * A set of data input fields for an operation, each with an id, a name, a value and an editability
 * flag.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts
{
    [JsonExcludeTypeInfo]
    public class DataInputDto
    {
        public IEnumerable<DataInputItemDto> Fields { get; set; }
    }

    [JsonExcludeTypeInfo]
    public class DataInputItemDto
    {
        public long Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Typed as object, so a value of any type fits here; value types are boxed.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Holds only an Editable flag that describes the field.
        /// </summary>
        public IndicatorFieldDto Indicator { get; set; }
    }

    [JsonExcludeTypeInfo]
    public class IndicatorFieldDto
    {
        public bool Editable { get; set; }
    }
}
