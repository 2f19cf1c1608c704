/*
 * Tree node for a binary operation, holding an operator symbol and two subexpressions. GetValue
 * hands all three to the interpreter's BinaryExpression, which decides whether and in what order
 * the operands are visited.
 */
namespace DORSANEX.Kpi.Runtime.Parsing;

public class BinaryExpression : IExpression
{
    private readonly string operand;

    private readonly IExpression left;

    private readonly IExpression right;

    public BinaryExpression(
        string operand,
        IExpression left,
        IExpression right
    )
    {
        this.operand = operand;
        this.left = left;
        this.right = right;
    }

    public T GetValue<T>(IInterpretator<T> interpretator)
    {
        return interpretator.BinaryExpression(
            this.operand,
            this.left,
            this.right
        );
    }
}
