/*
 * Values are 1, 2 and 4, not sequential, so stored numbers depend on them.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge
{
    public enum PredefinedTemplateType
    {
        EnterpriseStructPath    = 1,
        ProductivePath          = 2,
        UsersPath               = 4
    }
}
