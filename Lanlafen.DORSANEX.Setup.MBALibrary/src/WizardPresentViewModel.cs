using System.Collections.Generic;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Upgrade entry page: shows what is installed. With a loaded configuration the previous settings
  /// are used as they are, and Next starts the install plan at once.
  /// </summary>
  public class WizardPresentViewModel : WizardViewModelBase
  {
    private readonly bool isConfigLoaded;

    public WizardPresentViewModel(WizardViewModel wizard, bool isConfigLoaded)
      : base(wizard)
    {
      this.isConfigLoaded = isConfigLoaded;
      // The installed services keep their ports, so those ports count as free for them.
      Wizard.model.Host.UpgradeWebPort = Wizard.model.Host.WebPort;
      Wizard.model.Vnc.UpgradeWebPort = Wizard.model.Vnc.WebPort;
      Wizard.model.Audit.UpgradeWebPort = Wizard.model.Audit.WebPort;
      Wizard.model.Kpi.UpgradeWebPort = Wizard.model.Kpi.WebPort;
      Wizard.model.Messenger.UpgradeWebPort = Wizard.model.Messenger.WebPort;
      Wizard.model.ToolManagement.UpgradeWebPort = Wizard.model.ToolManagement.WebPort;
    }

    public override string ShortTitle => Strings.Str_Update;

    public override string StepTitle => string.Format(Strings.Str_Another_Version_Already_Installed, Strings.Str_ProductName);

    public override string StepDescription => isConfigLoaded ? Strings.Str_UserParametersFromPreviousInstall : Strings.Str_AndSetSettings;

    public override string NextTitle => isConfigLoaded ? Strings.Str_Update : base.NextTitle;

    public override bool ShowShield => isConfigLoaded && !IsAdmin();

    public IEnumerable<IModel> Components
    {
      get
      {
        yield return Wizard.model.Host;
        yield return Wizard.model.Server;
        yield return Wizard.model.Vnc;
        yield return Wizard.model.Audit;
        yield return Wizard.model.Kpi;
        yield return Wizard.model.Messenger;
        yield return Wizard.model.ToolManagement;
      }
    }

    public override bool Apply()
    {
      var result = base.Apply();
      if (isConfigLoaded)
        Wizard.model.Plan(LaunchAction.Install);
      return result;
    }
  }
}
