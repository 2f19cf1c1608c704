namespace DORSANEX.Core.Localization;

public partial class LocalizationResources
{
}
