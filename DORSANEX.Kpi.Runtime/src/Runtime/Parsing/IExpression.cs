/*
 * A parsed expression node that is evaluated by visiting it with an interpreter.
 */
namespace DORSANEX.Kpi.Runtime.Parsing
{
    public interface IExpression
    {
        T GetValue<T>(IInterpretator<T> interpretator);
    }
}
