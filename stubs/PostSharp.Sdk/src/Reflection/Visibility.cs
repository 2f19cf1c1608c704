// Stand-in for PostSharp's Visibility: a member's accessibility as the code model reports it.
namespace PostSharp.Reflection
{
    public enum Visibility
    {
        Private,
        FamilyAndAssembly,
        Assembly,
        Family,
        FamilyOrAssembly,
        Public
    }
}
