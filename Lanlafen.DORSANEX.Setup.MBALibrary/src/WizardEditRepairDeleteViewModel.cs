/*
 * Maintenance step that offers edit, repair or delete. Each command first drops every step queued
 * after this one, then pushes a fixed chain of follow-up steps and advances. Delete and repair
 * also call Plan right after advancing. Edit only queues steps; its install plan is requested
 * later by WizardInstallViewModel.Apply. Activating this step again also clears the queued chain,
 * so going back here discards the branch chosen before.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public class WizardEditRepairDeleteViewModel : WizardViewModelBase
  {
    public WizardEditRepairDeleteViewModel(WizardViewModel wizard, bool canRepair)
      : base(wizard)
    {
      IsRepairEnabled = canRepair;
      
      // Copies each of the six components' current WebPort into UpgradeWebPort before any edit
      // step can change WebPort. HostConfigViewModel.Apply, for example, sets Host.WebPort to 0,
      // so the earlier value survives only in UpgradeWebPort.
      Wizard.model.Host.UpgradeWebPort = Wizard.model.Host.WebPort;
      Wizard.model.Vnc.UpgradeWebPort = Wizard.model.Vnc.WebPort;
      Wizard.model.Audit.UpgradeWebPort = Wizard.model.Audit.WebPort;
      Wizard.model.Kpi.UpgradeWebPort = Wizard.model.Kpi.WebPort;
      Wizard.model.Messenger.UpgradeWebPort = Wizard.model.Messenger.WebPort;
      Wizard.model.ToolManagement.UpgradeWebPort = Wizard.model.ToolManagement.WebPort;
    }

    private System.Windows.Input.ICommand deleteCommand;

    private System.Windows.Input.ICommand repairCommand;

    private System.Windows.Input.ICommand editCommand;

    public override string StepTitle
    {
      get { return Strings.Str_Edit_Repair_Delete_Title; }
    }

    public override string StepDescription
    {
      get { return Strings.Str_Edit_Repait_Delete_Title_Description; }
    }

    public override string ShortTitle
    {
      get { return Strings.Str_SelectOperation; }
    }

    public string DeleteDescriptionText
    {
      get { return string.Format(Strings.Str_Removing_Package_X_From_Computer, Strings.Str_ProductName); }
    }

    public bool ShowActionShield
    {
      get { return !IsAdmin(); }
    }

    public System.Windows.Input.ICommand DeleteCommand
    {
      get
      {
        return deleteCommand ?? (deleteCommand = new RelayCommand(
        x =>
        {
          // Removes steps left from an earlier choice, e.g. the edit chain after the user went
          // Back and picked Delete.
          Wizard.WizardSteps.ClearAfter(this);
          Wizard.WizardSteps.Push(new WizardUninstallProgressViewModel(Wizard));
          Wizard.WizardSteps.Push(new WizardUninstallCompleteViewModel(Wizard));
          // Push updates the lock-protected list at once, so the new steps are already in order
          // when Next runs; only the observable list waits for the dispatcher.
          Wizard.Next(null);
          Wizard.model.Plan(LaunchAction.Uninstall);
        }));
      }
    }

    public bool IsRepairEnabled { get; private set; }

    public System.Windows.Input.ICommand RepairCommand
    {
      get
      {
        return repairCommand ?? (repairCommand = new RelayCommand(
        x =>
        {
          // Repair reuses the install progress and completion steps, so the completion step also
          // saves the configuration after a repair.
          Wizard.WizardSteps.ClearAfter(this);
          Wizard.WizardSteps.Push(new WizardProgressViewModel(Wizard));
          Wizard.WizardSteps.Push(new WizardCompleteViewModel(Wizard));
          Wizard.Next(null);
          Wizard.model.Plan(LaunchAction.Repair);
        }));
      }
    }

    public System.Windows.Input.ICommand EditCommand
    {
      get
      {
        return editCommand ?? (editCommand = new RelayCommand(
        x =>
        {
          Wizard.WizardSteps.ClearAfter(this);
          // Steps show in push order: target folder, then each component's settings, then the
          // confirmation, progress and completion steps. A database test follows Host, Audit, Kpi,
          // Messenger and ToolManagement, but not Server or Vnc.
          Wizard.WizardSteps.Push(new WizardTargetFolderViewModel(Wizard));
          Wizard.WizardSteps.Push(new HostConfigViewModel(Wizard));
          Wizard.WizardSteps.Push(new TestDatabaseViewModel(Wizard, Wizard.model.Host));
          Wizard.WizardSteps.Push(new ServerConfigViewModel(Wizard));
          Wizard.WizardSteps.Push(new VncConfigViewModel(Wizard));
          Wizard.WizardSteps.Push(new AuditConfigViewModel(Wizard, Wizard.model.Audit));
          Wizard.WizardSteps.Push(new TestDatabaseViewModel(Wizard, Wizard.model.Audit));
          Wizard.WizardSteps.Push(new KpiConfigViewModel(Wizard, Wizard.model.Kpi));
          Wizard.WizardSteps.Push(new TestDatabaseViewModel(Wizard, Wizard.model.Kpi));
          Wizard.WizardSteps.Push(new MessengerConfigViewModel(Wizard, Wizard.model.Messenger));
          Wizard.WizardSteps.Push(new TestDatabaseViewModel(Wizard, Wizard.model.Messenger));
          Wizard.WizardSteps.Push(new ToolManagementConfigViewModel(Wizard, Wizard.model.ToolManagement));
          Wizard.WizardSteps.Push(new TestDatabaseViewModel(Wizard, Wizard.model.ToolManagement));
          // This confirmation step's Apply is where the Install plan for the edit path is
          // requested.
          Wizard.WizardSteps.Push(new WizardInstallViewModel(Wizard));
          Wizard.WizardSteps.Push(new WizardProgressViewModel(Wizard));
          Wizard.WizardSteps.Push(new WizardCompleteViewModel(Wizard));
          Wizard.Next(null);
        }));
      }
    }

    public override void OnActivated()
    {
      base.OnActivated();
      // Drops any chain queued by an earlier command, so the user must choose again.
      Wizard.WizardSteps.ClearAfter(this);
    }
  }
}
