/*
 * Holds the data input fields that TechnologyOperationRunDto exposes through DataInput.
 */
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class DataInputDto
{
    public IEnumerable<DataInputItemDto> Fields { get; set; }
}
