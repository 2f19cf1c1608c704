/*
 * Defines a shared string key whose value, via nameof, equals its own name.
 */
namespace DORSANEX.Core.DO
{
    public class CommonResources
    {
        public const string RequiredFieldIsEmpty = nameof(RequiredFieldIsEmpty);
    }
}
