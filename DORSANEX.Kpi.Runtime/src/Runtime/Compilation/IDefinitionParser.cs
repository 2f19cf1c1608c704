/*
 * Turns a definition string into argument names and a transformation.
 */
namespace DORSANEX.Kpi.Runtime.Compilation
{
    public interface IDefinitionParser<TTransform>
    {
        (string[] args, TTransform transform) Parse(string definition);
    }   
}
