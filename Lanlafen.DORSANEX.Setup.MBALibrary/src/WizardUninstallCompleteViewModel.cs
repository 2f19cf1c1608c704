/*
 * Final step after uninstalling that shows the same completion text as both description and
 * header. Unlike the install completion step, it saves nothing when activated.
 */
namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public class WizardUninstallCompleteViewModel : WizardViewModelBase
  {
    public WizardUninstallCompleteViewModel(WizardViewModel wizard)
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
      get { return string.Format(Strings.Str_Uninstalling0Completed, Strings.Str_ProductName); }
    }

    /// <summary>
    /// True marks this as the last step of the uninstall chain.
    /// </summary>
    public override bool IsFinalStep
    {
      get { return true; }
    }

    public virtual string Header
    {
      get { return string.Format(Strings.Str_Uninstalling0Completed, Strings.Str_ProductName); }
    }
  }
}
