namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Progress page of a removal.
  /// </summary>
  public class WizardUninstallProgressViewModel : WizardProgressViewModel
  {
    public WizardUninstallProgressViewModel(WizardViewModel wizard)
      : base(wizard) { }

    public override string ShortTitle => Strings.Str_Uninstalling;

    public override string StepTitle => string.Format(Strings.Str_Uninstalling0, Strings.Str_ProductName);
  }
}
