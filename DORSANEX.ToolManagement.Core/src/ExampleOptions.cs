/*
 * Plain options holder carrying one settable Name string, with no defaults or validation.
 */
namespace DORSANEX.ToolManagement.Core;

public class ExampleOptions
{
    public string Name { get; set; }
}
