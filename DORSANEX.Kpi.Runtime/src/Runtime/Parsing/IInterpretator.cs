/*
 * Visitor that maps the parts of an expression (variables, binary operators, numeric constants,
 * function calls) to a result of type T.
 */
namespace DORSANEX.Kpi.Runtime.Parsing
{
    public interface IInterpretator<T>
    {
        T Variable(string name);

        T BinaryExpression(string operand, IExpression left, IExpression right);

        T Constant(double value);

        T Function(string functionName, IExpression[] args);
    }
}
