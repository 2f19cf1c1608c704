/*
 * Confirmation step shown before uninstalling. Its Next button reads Delete and shows the
 * elevation shield when the process is not running as administrator.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public class WizardDeleteConfirmViewModel : WizardViewModelBase
  {
    public WizardDeleteConfirmViewModel(WizardViewModel wizard)
      : base(wizard) { }

    public override string StepTitle
    {
      get { return Strings.Str_ConfirmDelete; }
    }

    public override string ShortTitle
    {
      get { return Strings.Str_ConfirmDelete; }
    }

    public string Title
    {
      get { return string.Format(Strings.Str_Ready_For_Uninstall_X, Strings.Str_ProductName); }
    }

    public override string NextTitle
    {
      get { return Strings.Str_Delete; }
    }

    public override bool ShowShield
    {
      get { return !IsAdmin(); }
    }

    public override bool Apply()
    {
      // The uninstall plan is requested whether or not the base Apply succeeded; the base result
      // is only passed back to the caller.
      var result = base.Apply();

      Wizard.model.Plan(LaunchAction.Uninstall);

      return result;
    }
  }
}
