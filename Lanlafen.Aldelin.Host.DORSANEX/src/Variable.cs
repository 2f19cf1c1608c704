/*
 * Leaf expression node naming a variable; GetValue leaves resolving the name to the interpretator.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Variable : IExpression
{
    public Variable(string name)
    {
        Name = name;
    }

    public string Name { get; }

    public T GetValue<T>(IInterpretator<T> interpretator)
    {
        return interpretator.Variable(Name);
    }
}
