/*
 * Final page shown when a newer version is already installed: no side panel and a Close finish
 * button. Its description is the constructor's text, or, when none is given, the localized default
 * message with the product name.
 */
namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    public class WizardObsoleteViewModel : WizardViewModelBase
    {
        private readonly string description;

        public override string ShortTitle => Strings.Str_NewerVersionFound;

        public string Description => description ?? string.Format(Strings.Str_NewerVersionAlreadyInstalled, Strings.Str_ProductName);

        public override bool IsFinalStep => true;

        public override bool ShowSidePanel => false;

        public override string FinishTitle => Strings.Str_Close;

        public WizardObsoleteViewModel(WizardViewModel wizard, string description = null)
            : base(wizard)
        {
            this.description = description;
        }
    }
}
