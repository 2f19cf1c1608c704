/*
 * Visitor that turns variables, binary operations, numeric constants and function calls into a
 * value of type T.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IInterpretator<T>
{
    T Variable(string name);

    T BinaryExpression(string operand, IExpression left, IExpression right);

    T Constant(double value);

    T Function(string functionName, IExpression[] args);
}
