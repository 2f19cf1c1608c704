/*
 * Text-only wizard step with the side panel hidden that supplies a welcome line and a please-wait
 * description.
 */
namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public class WizardDetectViewModel : WizardViewModelBase
  {
    public WizardDetectViewModel(WizardViewModel wizard)
      : base(wizard) { }

    public override string ShortTitle
    {
      get { return Strings.Str_Searching; }
    }

    /// <summary>
    /// Returning false hides the side panel while this step is shown.
    /// </summary>
    public override bool ShowSidePanel
    {
      get { return false; }
    }

    public string Welcome
    {
      get { return Strings.Str_Welcome_To_The_Master; }
    }

    public string Description
    {
      get { return Strings.Str_Wait_While_Master_Is_Making_Preparation; }
    }
  }
}
