/*
 * Leaf node that refers to a variable by name. Name is public so that evaluators can detect
 * bare-variable arguments.
 */
namespace DORSANEX.Kpi.Runtime.Parsing;

public class Variable : IExpression
{
    public Variable(string name)
    {
        this.Name = name;
    }

    public string Name { get; }

    public T GetValue<T>(IInterpretator<T> interpretator)
    {
        return interpretator.Variable(this.Name);
    }
}
