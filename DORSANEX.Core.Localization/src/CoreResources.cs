/*
 * Declares a stateless public class whose only declared member is an empty constructor.
 */
namespace DORSANEX.Core.Localization
{
    public class CoreResources
    {
        public CoreResources()
        {
        }
    }
}
