/*
 * Attribute carrying a fixed name string for a class, property or field.
 */
namespace Lanlafen.Aldelin.Host.Base;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
public class TitleAttribute(string name) : Attribute
{
    private string name = name;

    public string Name => name;
}
