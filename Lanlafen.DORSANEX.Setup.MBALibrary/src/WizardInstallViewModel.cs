/*
 * Confirmation step before installing that lists the installation parameters of all seven
 * components. Its Next button reads Proceed and shows the shield when the process is not running
 * as administrator. Apply requests the Install plan.
 */
using System.Collections.Generic;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public class WizardInstallViewModel : WizardViewModelBase
  {
    public WizardInstallViewModel(WizardViewModel wizard)
      : base(wizard)
    {
    }

    public override string ShortTitle
    {
      get { return Strings.Str_ConfirmActions; }
    }

    public override string StepTitle
    {
      get { return Strings.Str_ConfirmActions; }
    }

    public override string StepDescription
    {
      get { return Strings.Str_Ready_For_Install_Description; }
    }

    public string Title
    {
      get { return string.Format(Strings.Str_Ready_For_Install_X, "DORSANEX"); }
    }

    public override string NextTitle
    {
      get { return Strings.Str_Proceed; }
    }

    public override bool ShowShield
    {
      get { return !IsAdmin(); }
    }

    /// <summary>
    /// Rebuilt on every read, so it reflects the model's values at the moment a binding asks.
    /// </summary>
    public IEnumerable<InstallationParameter> InstallationParameters
    {
      get { return BuildParameters(); }
    }

    private List<InstallationParameter> BuildParameters()
    {
      // 100 is only the starting capacity; the list grows if the components return more.
      var result = new List<InstallationParameter>(100);
      
      // The order of these calls sets the display order: Host, Server, Vnc, Audit, Kpi, Messenger,
      // ToolManagement.
      result.AddRange(Wizard.model.Host.GetInstallationParameters());
      result.AddRange(Wizard.model.Server.GetInstallationParameters());
      result.AddRange(Wizard.model.Vnc.GetInstallationParameters());
      result.AddRange(Wizard.model.Audit.GetInstallationParameters());
      result.AddRange(Wizard.model.Kpi.GetInstallationParameters());
      result.AddRange(Wizard.model.Messenger.GetInstallationParameters());
      result.AddRange(Wizard.model.ToolManagement.GetInstallationParameters());

      return result;
    }

    public override bool Apply()
    {
      // Install is planned whether or not the base Apply succeeded; the base result is still
      // returned.
      var result = base.Apply();

      Wizard.model.Plan(LaunchAction.Install);

      return result;
    }

  }
}
