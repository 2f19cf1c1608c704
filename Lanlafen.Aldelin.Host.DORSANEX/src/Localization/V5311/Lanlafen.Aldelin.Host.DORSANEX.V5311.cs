namespace Lanlafen.Aldelin.Host.DORSANEX.Localization.V5311
{
}
namespace Lanlafen.Aldelin.Host.DORSANEX.Localization
{
}
