/*
 * Final wizard step after install or repair, whose texts fill the product name into format
 * strings. When it is shown, it writes the wizard model's configuration to storage.
 */
namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public class WizardCompleteViewModel : WizardViewModelBase
  {
    public WizardCompleteViewModel(WizardViewModel wizard)
      : base(wizard) { }

    public override string StepTitle
    {
      get { return Strings.Str_Ready; }
    }

    public override string ShortTitle
    {
      get { return Strings.Str_Ready; }
    }

    public override string StepDescription
    {
      // The product name fills any {0} placeholder in the resource text.
      get { return string.Format(Strings.Str_Installation_Complete_Text, Strings.Str_ProductName); }
    }

    public override bool IsFinalStep
    {
      get { return true; }
    }

    public virtual string Header
    {
      get { return string.Format(Strings.Str_Installing_Package_X_Complete, Strings.Str_ProductName); }
    }

    public override void OnActivated()
    {
      // Base activation runs before the save.
      base.OnActivated();

      // Save config during the completion.
      Helpers.ConfigHelper.SaveConfig(Wizard.model);
    }
  }
}
