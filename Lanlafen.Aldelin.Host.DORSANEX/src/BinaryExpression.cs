/*
 * Expression node for two subexpressions joined by an operator string; GetValue passes the
 * operator and both child nodes, still unevaluated, to the interpretator, which decides how to
 * combine them.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class BinaryExpression : IExpression
{
    private readonly string operand;
    private readonly IExpression left;
    private readonly IExpression right;

    public BinaryExpression(string operand, IExpression left, IExpression right)
    {
        this.operand = operand;
        this.left = left;
        this.right = right;
    }

    public T GetValue<T>(IInterpretator<T> interpretator)
    {
        return interpretator.BinaryExpression(operand, left, right);
    }
}
