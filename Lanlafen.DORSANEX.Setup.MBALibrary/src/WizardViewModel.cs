/*
 * Holds the current step and the ordered WizardSteps list, and drives the Back, Next, Cancel and
 * Ready commands over them. Each Build*Steps method first assigns per-component action values from
 * every component's PackageState, then clears and refills the step list and sets the first step.
 * Next moves on only when the current step's Apply returns true, and it skips disabled steps by
 * recursing. A step can also advance itself later by calling Next(this), which does not call
 * Apply. Changing CurrentStep activates the new step and raises notifications on the bootstrapper
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public sealed class WizardViewModel : PropertyNotifyBase
  {
    /// <summary>
    /// Shared with the steps, which use model.View as the owner of their dialogs.
    /// </summary>
    internal readonly Model model;
    private WizardViewModelBase currentStep;
    private ICommand backCommand;
    private ICommand nextCommand;
    private bool loaderVisible;
    private ICommand cancelCommand;
    private ICommand readyCommand;

    /// <summary>
    /// The order of this list defines navigation, because Next and Back look steps up with GetNext
    /// and GetPrev.
    /// </summary>
    public WizardSteps WizardSteps { get; } = new WizardSteps();

    public WizardViewModelBase CurrentStep
    {
      get => currentStep;
      internal set
      {
        // Setting the same step again does not run OnActivated a second time.
        if (currentStep == value)
          return;
        currentStep = value;
        // OnActivated runs on the calling thread, before any binding hears about the new step.
        currentStep.OnActivated();
        Trace.Write(currentStep, "Changed wizard step");
        // Off the bootstrapper dispatcher, the notification is queued with BeginInvoke. If
        // BootstrapApplication.Dispatcher is null, the ?. skips the notification entirely.
        if (Dispatcher.CurrentDispatcher != BootstrapApplication.Dispatcher)
          BootstrapApplication.Dispatcher?.BeginInvoke(new Action(() =>
          {
            OnPropertyChanged(nameof(CurrentStep));
            // Prompts WPF to query the commands' can-execute state again, so the buttons follow
            // the new step.
            CommandManager.InvalidateRequerySuggested();
          }));
        else
        {
          OnPropertyChanged(nameof(CurrentStep));
          CommandManager.InvalidateRequerySuggested();
        }
      }
    }

    public ICommand BackCommand =>
      backCommand ?? (backCommand = new RelayCommand(x => Back(), x => CanBack()));

    public ICommand NextCommand => nextCommand ?? (nextCommand = new RelayCommand(x => DoNext(), x => CanNext()));

    /// <summary>
    /// Next runs synchronously here, so LoaderVisible returns to false as soon as Apply returns.
    /// TestDatabaseViewModel turns the loader on again for its own background work.
    /// </summary>
    private void DoNext()
    {
      LoaderVisible = true;
      Next();
      LoaderVisible = false;
    }

    public bool LoaderVisible
    {
      get => loaderVisible;
      internal set
      {
        if (value == loaderVisible)
          return;
        loaderVisible = value;
        OnPropertyChanged(nameof(LoaderVisible));
      }
    }

    public ICommand CancelCommand =>
      cancelCommand ??
      (cancelCommand = new RelayCommand(x => Cancel(), x => CanCancel()));

    public ICommand ReadyCommand => readyCommand ?? (readyCommand = new RelayCommand(x => Ready()));

    public WizardViewModel(Model model)
    {
      this.model = model;
      // The detection step becomes current without being pushed into WizardSteps. A Build*Steps
      // method replaces the list later.
      CurrentStep = new WizardDetectViewModel(this);
      Trace.Write("Wizard initialized");
    }

    public bool CanNext() => currentStep.IsValid() && WizardSteps.GetNext(CurrentStep) != null;

    /// <summary>
    /// With no step passed, the current step's Apply must return true, otherwise nothing changes. A
    /// non-null step skips Apply and means "advance from this step". Example: when the Host
    /// database step is disabled, Next from HostConfigViewModel recurses with it and lands on
    /// WizardPreconfigureDataViewModel. If every step after it is disabled, GetNext finally returns
    /// null and the current step stays.
    /// </summary>
    public WizardViewModelBase Next(WizardViewModelBase step = null)
    {
      if (step == null && !CurrentStep.Apply())
        return CurrentStep;
      var nextStep = WizardSteps.GetNext(step ?? CurrentStep);
      if (nextStep == null)
        return CurrentStep;
      if (nextStep.IsDisabled)
        Next(nextStep);
      else
        CurrentStep = nextStep;
      return CurrentStep;
    }

    public bool CanBack() => CurrentStep.CanBack() && WizardSteps.GetPrev(CurrentStep) != null;

    /// <summary>
    /// Mirrors Next with disabled steps skipped, but it calls neither Apply nor Reverse on the step
    /// being left.
    /// </summary>
    public void Back(WizardViewModelBase step = null)
    {
      var prevStep = WizardSteps.GetPrev(step ?? CurrentStep);
      if (prevStep == null)
        return;
      if (prevStep.IsDisabled)
        Back(prevStep);
      else
        CurrentStep = prevStep;
    }

    /// <summary>
    /// Cancel is offered only while nothing is installing, nothing is already cancelled and the
    /// step is not final.
    /// </summary>
    private bool CanCancel() => !model.IsInProgress && !model.Canceled && !CurrentStep.IsFinalStep;

    /// <summary>
    /// True tells MainWindow to veto a window close. Only the final step lets the window close.
    /// </summary>
    public bool CloseHandled() => !CurrentStep.IsFinalStep;

    public void Cancel()
    {
      // While the install is running, cancelling only shows an information box.
      if (model.IsInProgress)
      {
        MessageBox.Show(model.View, Strings.Str_You_Cant_Cancel_During_Install_Process, Strings.Str_Cancel_Setup,
          MessageBoxButton.OK, MessageBoxImage.Asterisk);
      }
      else
      {
        if (MessageBox.Show(model.View, Strings.Str_Are_You_Sure_To_Cancel_Installation, Strings.Str_Cancel_Setup,
            MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
          return;
        model.Canceled = true;
        // Removes the remaining steps, so the steps pushed next come straight after the current
        // one.
        WizardSteps.ClearAfter(CurrentStep);
        if (model.Action == LaunchAction.Install)
        {
          // A cancelled Install asks the engine to plan an uninstall, then shows the uninstall
          // progress and completion steps. Other actions go to the cancel summary.
          model.Engine.Plan(LaunchAction.Uninstall);
          CurrentStep = new WizardUninstallProgressViewModel(this);
          WizardSteps.Push(currentStep);
          WizardSteps.Push(new WizardUninstallCompleteViewModel(this));
        }
        else
        {
          CurrentStep = GetCancelViewModel();
          WizardSteps.Push(currentStep);
        }
      }
    }

    /// <summary>
    /// Passes only the log files that exist to the cancel step.
    /// </summary>
    private WizardCancelViewModel GetCancelViewModel() => new WizardCancelViewModel(this,
      model.LogFiles.Where(x => x.IsExist).ToArray());

    private void Ready() => model.View.Close();

    public void Failure()
    {
      CurrentStep = GetCancelViewModel();
      WizardSteps.Push(currentStep);
    }

    /// <summary>
    /// Yields the seven component models in a fixed order, and the query runs again on each
    /// enumeration.
    /// </summary>
    private IEnumerable<IModel> AllComponentModels
    {
      get
      {
        yield return model.Server;
        yield return model.Host;
        yield return model.Vnc;
        yield return model.Audit;
        yield return model.Kpi;
        yield return model.Messenger;
        yield return model.ToolManagement;
      }
    }

    /// <summary>
    /// Absent and Unknown share one branch. Obsolete throws a message naming the component and its
    /// installed version. Any other unlisted state throws Str_UnknownPackageState. A throw leaves
    /// the components earlier in the order with their new values already set.
    /// </summary>
    public void BuildInstallSteps()
    {
      foreach (var component in AllComponentModels)
        if (component.State == PackageState.Absent || component.State == PackageState.Unknown)
        {
          component.ActionsMaskByLaunchMode = 6L;
          component.Action = 4L;
        }
        else if (component.State == PackageState.Present)
        {
          component.ActionsMaskByLaunchMode = 19L;
          component.Action = 2L;
        }
        else if (component.State == PackageState.Superseded)
        {
          component.ActionsMaskByLaunchMode = 9L;
          component.Action = 8L;
        }
        else if (component.State == PackageState.Obsolete)
        {
          throw new Exception(string.Format(
            "Component '{0}' is presented with newer version '{1}'. Installation cannot continue", component.ShortName,
            component.InstalledVersion));
        }
        else
          throw new Exception(Strings.Str_UnknownPackageState);

      // Each configurable component step is followed by a TestDatabaseViewModel bound to the same
      // model. Server and Vnc have no database step. The Host database step comes before
      // WizardPreconfigureDataViewModel.
      WizardSteps.Clear();
      CurrentStep = new WizardStartupViewModel(this);
      WizardSteps.Push(CurrentStep);
      WizardSteps.Push(new SystemRequirementsViewModel(this));
      WizardSteps.Push(new WizardLicenseViewModel(this));
      WizardSteps.Push(new WizardTargetFolderViewModel(this));
      WizardSteps.Push(new HostConfigViewModel(this));
      WizardSteps.Push(new TestDatabaseViewModel(this, model.Host));
      WizardSteps.Push(new WizardPreconfigureDataViewModel(this));
      WizardSteps.Push(new ServerConfigViewModel(this));
      WizardSteps.Push(new VncConfigViewModel(this));
      WizardSteps.Push(new AuditConfigViewModel(this, model.Audit));
      WizardSteps.Push(new TestDatabaseViewModel(this, model.Audit));
      WizardSteps.Push(new KpiConfigViewModel(this, model.Kpi));
      WizardSteps.Push(new TestDatabaseViewModel(this, model.Kpi));
      WizardSteps.Push(new MessengerConfigViewModel(this, model.Messenger));
      WizardSteps.Push(new TestDatabaseViewModel(this, model.Messenger));
      WizardSteps.Push(new ToolManagementConfigViewModel(this, model.ToolManagement));
      WizardSteps.Push(new TestDatabaseViewModel(this, model.ToolManagement));
      WizardSteps.Push(new WizardInstallViewModel(this));
      WizardSteps.Push(new WizardProgressViewModel(this));
      WizardSteps.Push(new WizardCompleteViewModel(this));
    }

    /// <summary>
    /// Uses the same state dispatch with uninstall values, then builds three steps: confirm,
    /// progress and complete.
    /// </summary>
    internal void BuildUninstallSteps()
    {
      foreach (var component in AllComponentModels)
        if (component.State == PackageState.Absent || component.State == PackageState.Unknown)
        {
          component.ActionsMaskByLaunchMode = 2L;
          component.Action = 2L;
        }
        else if (component.State == PackageState.Present)
        {
          component.ActionsMaskByLaunchMode = 3L;
          component.Action = 1L;
        }
        else if (component.State == PackageState.Superseded)
        {
          component.ActionsMaskByLaunchMode = 1L;
          component.Action = 1L;
        }
        else if (component.State == PackageState.Obsolete)
        {
          throw new Exception(string.Format(
            "Component '{0}' is presented with newer version '{1}'. Installation cannot continue", component.ShortName,
            component.InstalledVersion));
        }
        else
          throw new Exception(Strings.Str_UnknownPackageState);

      WizardSteps.Clear();
      CurrentStep = new WizardDeleteConfirmViewModel(this);
      WizardSteps.Push(CurrentStep);
      WizardSteps.Push(new WizardUninstallProgressViewModel(this));
      WizardSteps.Push(new WizardUninstallCompleteViewModel(this));
    }

    /// <summary>
    /// Uses the same values as BuildInstallSteps except that Absent and Unknown get Action 2
    /// instead of 4. It pushes only the edit, repair or delete step.
    /// </summary>
    internal void BuildModifySteps(bool isConfigLoaded)
    {
      foreach (var component in AllComponentModels)
        if (component.State == PackageState.Absent || component.State == PackageState.Unknown)
        {
          component.ActionsMaskByLaunchMode = 6L;
          component.Action = 2L;
        }
        else if (component.State == PackageState.Present)
        {
          component.ActionsMaskByLaunchMode = 19L;
          component.Action = 2L;
        }
        else if (component.State == PackageState.Superseded)
        {
          component.ActionsMaskByLaunchMode = 9L;
          component.Action = 8L;
        }
        else if (component.State == PackageState.Obsolete)
        {
          throw new Exception(string.Format(
            "Component '{0}' is presented with newer version '{1}'. Installation cannot continue", component.ShortName,
            component.InstalledVersion));
        }
        else
          throw new Exception(Strings.Str_UnknownPackageState);

      WizardSteps.Clear();
      CurrentStep = new WizardEditRepairDeleteViewModel(this, isConfigLoaded);
      WizardSteps.Push(CurrentStep);
    }

    /// <summary>
    /// Uses the same values as BuildModifySteps. When isConfigLoaded is true, it leaves out every
    /// configuration and database step, so WizardPresentViewModel leads straight to progress. There
    /// is no WizardPreconfigureDataViewModel here, unlike the install list.
    /// </summary>
    internal void BuildUpgraderSteps(bool isConfigLoaded)
    {
      foreach (var component in AllComponentModels)
        if (component.State == PackageState.Absent || component.State == PackageState.Unknown)
        {
          component.ActionsMaskByLaunchMode = 6L;
          component.Action = 2L;
        }
        else if (component.State == PackageState.Present)
        {
          component.ActionsMaskByLaunchMode = 19L;
          component.Action = 2L;
        }
        else if (component.State == PackageState.Superseded)
        {
          component.ActionsMaskByLaunchMode = 9L;
          component.Action = 8L;
        }
        else if (component.State == PackageState.Obsolete)
        {
          throw new Exception(string.Format(
            "Component '{0}' is presented with newer version '{1}'. Installation cannot continue", component.ShortName,
            component.InstalledVersion));
        }
        else
          throw new Exception(Strings.Str_UnknownPackageState);

      WizardSteps.Clear();
      CurrentStep = new SystemRequirementsViewModel(this);
      WizardSteps.Push(CurrentStep);
      WizardSteps.Push(new WizardPresentViewModel(this, isConfigLoaded));
      if (!isConfigLoaded)
      {
        WizardSteps.Push(new WizardTargetFolderViewModel(this));
        WizardSteps.Push(new HostConfigViewModel(this));
        WizardSteps.Push(new TestDatabaseViewModel(this, model.Host));
        WizardSteps.Push(new ServerConfigViewModel(this));
        WizardSteps.Push(new VncConfigViewModel(this));
        WizardSteps.Push(new AuditConfigViewModel(this, model.Audit));
        WizardSteps.Push(new TestDatabaseViewModel(this, model.Audit));
        WizardSteps.Push(new KpiConfigViewModel(this, model.Kpi));
        WizardSteps.Push(new TestDatabaseViewModel(this, model.Kpi));
        WizardSteps.Push(new MessengerConfigViewModel(this, model.Messenger));
        WizardSteps.Push(new TestDatabaseViewModel(this, model.Messenger));
        WizardSteps.Push(new ToolManagementConfigViewModel(this, model.ToolManagement));
        WizardSteps.Push(new TestDatabaseViewModel(this, model.ToolManagement));
        WizardSteps.Push(new WizardInstallViewModel(this));
      }

      WizardSteps.Push(new WizardProgressViewModel(this));
      WizardSteps.Push(new WizardCompleteViewModel(this));
    }

    /// <summary>
    /// Sets no action values. The deferred Where query is enumerated by both Any and Select. The
    /// message lists one obsolete component per line, or is null when there are none.
    /// </summary>
    internal void BuildCancelBecauseObsoleteSteps()
    {
      WizardSteps.Clear();
      var obsoletePackageModels = AllComponentModels.Where(x => x.State == PackageState.Obsolete);
      var obsoletePackageNames = obsoletePackageModels.Any()
        ? string.Join(Environment.NewLine,
          obsoletePackageModels.Select(x => string.Format(Strings.Str_ComponentXPresentedWithNewerVersionY,
            x.ShortName,
            x.InstalledVersion)))
        : null;
      CurrentStep = new WizardObsoleteViewModel(this, obsoletePackageNames);
      WizardSteps.Push(CurrentStep);
    }
  }
}
