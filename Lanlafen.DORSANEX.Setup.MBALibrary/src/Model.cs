using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Lanlafen.DORSANEX.Setup.MBALibrary.Helpers;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Central state of the installer: the component models over the engine variables, the main
  /// window and the wizard. It handles the Burn engine events from detection to apply; they arrive
  /// on the engine thread, so anything touching the UI goes through the bootstrapper dispatcher.
  /// </summary>
  public class Model
  {
    private IntPtr windowHandle;

    /// <summary>
    /// An older bundle of the product is installed, so this run upgrades it.
    /// </summary>
    private bool upgradeDetected;

    /// <summary>
    /// A newer bundle of the product is installed.
    /// </summary>
    private bool downgradeDetected;

    public IEngineProxy Engine { get; }

    public ICommandProxy Command { get; }

    public Window View { get; private set; }

    public WizardViewModel Wizard { get; private set; }

    public HostModel Host { get; }

    public ServerModel Server { get; }

    public VncModel Vnc { get; }

    public AuditModel Audit { get; }

    public KpiModel Kpi { get; }

    public MessengerModel Messenger { get; }

    public ToolManagementModel ToolManagement { get; }

    public InstallationModel Installation { get; }

    /// <summary>
    /// The action last planned; unknown until the wizard plans one.
    /// </summary>
    public LaunchAction Action { get; private set; }

    /// <summary>
    /// True while the engine applies the plan.
    /// </summary>
    public bool IsInProgress { get; private set; }

    public bool Canceled { get; set; }

    /// <summary>
    /// The bundle log and the log of each package. Built on every read, because the engine sets
    /// the package log variables only when it plans and runs the packages.
    /// </summary>
    public IEnumerable<LogFile> LogFiles =>
      new[] { new LogFile(Strings.Str_Installation_Wizzard, "WixBundleLog", Engine) }
        .Concat(AllModels.Select(x => new LogFile(x.ShortName, "WixBundleLog_" + x.ModuleId, Engine)));

    private IEnumerable<BaseModel> AllModels
    {
      get
      {
        yield return Host;
        yield return Server;
        yield return Vnc;
        yield return Audit;
        yield return Kpi;
        yield return Messenger;
        yield return ToolManagement;
      }
    }

    /// <summary>
    /// Builds the component models over the given engine variables, without window or events.
    /// </summary>
    public Model(IEngineProxy engine, ICommandProxy command)
    {
      Engine = engine;
      Command = command;
      Host = new HostModel(engine);
      Server = new ServerModel(engine);
      Vnc = new VncModel(engine);
      Audit = new AuditModel(engine);
      Kpi = new KpiModel(engine);
      Messenger = new MessengerModel(engine);
      ToolManagement = new ToolManagementModel(engine);
      Installation = new InstallationModel(engine);
    }

    /// <summary>
    /// Runs on the UI thread before detection starts: subscribes to the engine and opens the wizard
    /// window (kept hidden unless the engine runs with full UI).
    /// </summary>
    public Model(BootstrapApplication bootstrapper)
      : this(new EngineProxy(bootstrapper.Engine), new CommandProxy(bootstrapper.Command))
    {
      bootstrapper.DetectRelatedBundle += new EventLogger(nameof(bootstrapper.DetectRelatedBundle), Engine).Trace;
      bootstrapper.DetectRelatedBundle += OnDetectRelatedBundle;
      bootstrapper.DetectRelatedMsiPackage += new EventLogger(nameof(bootstrapper.DetectRelatedMsiPackage), Engine).Trace;
      bootstrapper.DetectRelatedMsiPackage += OnDetectRelatedMsiPackage;
      bootstrapper.DetectPackageComplete += new EventLogger(nameof(bootstrapper.DetectPackageComplete), Engine).Trace;
      bootstrapper.DetectPackageComplete += OnDetectPackageComplete;
      bootstrapper.DetectComplete += new EventLogger(nameof(bootstrapper.DetectComplete), Engine).Trace;
      bootstrapper.DetectComplete += OnDetectComplete;
      bootstrapper.PlanPackageBegin += new EventLogger(nameof(bootstrapper.PlanPackageBegin), Engine).Trace;
      bootstrapper.PlanPackageBegin += OnPlanPackageBegin;
      bootstrapper.PlanComplete += new EventLogger(nameof(bootstrapper.PlanComplete), Engine).Trace;
      bootstrapper.PlanComplete += OnPlanComplete;
      bootstrapper.ApplyBegin += new EventLogger(nameof(bootstrapper.ApplyBegin), Engine).Trace;
      bootstrapper.ApplyBegin += (sender, e) => IsInProgress = true;
      bootstrapper.ExecutePackageBegin += new EventLogger(nameof(bootstrapper.ExecutePackageBegin), Engine).Trace;
      bootstrapper.ExecutePackageBegin += OnExecutePackageBegin;
      bootstrapper.Progress += OnProgress;
      bootstrapper.Error += new EventLogger(nameof(bootstrapper.Error), Engine).Trace;
      bootstrapper.Error += OnError;
      bootstrapper.ApplyComplete += new EventLogger(nameof(bootstrapper.ApplyComplete), Engine).Trace;
      bootstrapper.ApplyComplete += OnApplyComplete;

      Wizard = new WizardViewModel(this);
      View = new MainWindow { DataContext = Wizard };
      // Closing the window ends the dispatcher loop, after which the bootstrapper quits the engine.
      View.Closed += (sender, e) => BootstrapApplication.Dispatcher.InvokeShutdown();
      windowHandle = new WindowInteropHelper(View).EnsureHandle();
      if (Command.Display == Display.Full)
        View.Show();
    }

    /// <summary>
    /// Plans the action; when planning completes the engine applies it.
    /// </summary>
    public void Plan(LaunchAction action)
    {
      Action = action;
      Engine.Plan(action);
    }

    private BaseModel FindModel(string packageId) => AllModels.FirstOrDefault(x => x.ModuleId == packageId);

    private void OnDetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
    {
      if (e.Operation == RelatedOperation.MajorUpgrade)
        upgradeDetected = true;
      else if (e.Operation == RelatedOperation.Downgrade)
        downgradeDetected = true;
    }

    private void OnDetectRelatedMsiPackage(object sender, DetectRelatedMsiPackageEventArgs e)
    {
      var model = FindModel(e.PackageId);
      if (model != null && e.Operation != RelatedOperation.None)
        model.InstalledVersion = e.Version;
    }

    private void OnDetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
    {
      var model = FindModel(e.PackageId);
      if (model == null)
        return;
      // The package itself is absent while an older version of its product is installed: this
      // package supersedes it.
      model.State = e.State == PackageState.Absent && model.InstalledVersion != null ? PackageState.Superseded : e.State;
    }

    private void OnDetectComplete(object sender, DetectCompleteEventArgs e)
    {
      BootstrapApplication.Dispatcher.Invoke(() =>
      {
        if (!HResult.Succeeded(e.Status))
        {
          Wizard.Failure();
          return;
        }

        var isConfigLoaded = ConfigHelper.LoadConfig(Engine);
        if (isConfigLoaded)
          foreach (var model in AllModels)
            model.RaiseConfigurationUploaded();

        // Without full UI the requested action runs with the settings at hand.
        if (Command.Display != Display.Full)
          Plan(Command.Action);
        else if (downgradeDetected || AllModels.Any(x => x.State == PackageState.Obsolete))
          Wizard.BuildCancelBecauseObsoleteSteps();
        else if (Command.Action == LaunchAction.Uninstall)
          Wizard.BuildUninstallSteps();
        else if (upgradeDetected)
          Wizard.BuildUpgraderSteps(isConfigLoaded && IsConfigComplete());
        else if (AllModels.Any(x => x.IsInstalled))
          Wizard.BuildModifySteps(isConfigLoaded);
        else
          Wizard.BuildInstallSteps();
      });
    }

    /// <summary>
    /// The loaded configuration serves an upgrade unchanged only if it holds every setting this
    /// version asks for and loading left them as saved.
    /// </summary>
    private bool IsConfigComplete()
    {
      try
      {
        return !AllModels.Any(x => ConfigHelper.StringVariablesIsChanged(x.VariableNames, Engine));
      }
      catch (KeyNotFoundException)
      {
        return false;
      }
    }

    /// <summary>
    /// On install each package gets the state its chosen action asks for; uninstall, repair and
    /// the rollback of a cancelled install keep the engine's own plan.
    /// </summary>
    private void OnPlanPackageBegin(object sender, PlanPackageBeginEventArgs e)
    {
      var model = FindModel(e.PackageId);
      if (model == null || Action != LaunchAction.Install || Canceled)
        return;
      switch (model.Action)
      {
      case SetupAction.Remove:
        e.State = RequestState.Absent;
        break;
      case SetupAction.Reinstall:
        e.State = RequestState.Repair;
        break;
      default:
        e.State = model.NeedToBeInstalled ? RequestState.Present : RequestState.None;
        break;
      }
    }

    private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
    {
      if (HResult.Succeeded(e.Status))
        Engine.Apply(windowHandle);
      else
        BootstrapApplication.Dispatcher.Invoke(() => Wizard.Failure());
    }

    private void OnExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e)
    {
      var name = FindModel(e.PackageId)?.ShortName ?? e.PackageId;
      var message = string.Format(Action == LaunchAction.Uninstall ? Strings.Str_Uninstalling0 : Strings.Str_Installing_X, name);
      BootstrapApplication.Dispatcher.BeginInvoke(new Action(() =>
      {
        if (Wizard.CurrentStep is WizardProgressViewModel progress)
          progress.Message = message;
      }));
    }

    private void OnProgress(object sender, ProgressEventArgs e)
    {
      BootstrapApplication.Dispatcher.BeginInvoke(new Action(() =>
      {
        if (Wizard.CurrentStep is WizardProgressViewModel progress)
          progress.Progress = e.OverallPercentage;
      }));
    }

    /// <summary>
    /// Shows the engine error with its details; Abort stops the apply, otherwise the engine goes on
    /// as it recommends.
    /// </summary>
    private void OnError(object sender, ErrorEventArgs e)
    {
      if (Command.Display != Display.Full)
        return;
      BootstrapApplication.Dispatcher.Invoke(() =>
      {
        var window = new HandleExceptionWindow { DataContext = new HandleExceptionViewModel(e), Owner = View };
        if (window.ShowDialog() != true)
          e.Result = Result.Abort;
      });
    }

    private void OnApplyComplete(object sender, ApplyCompleteEventArgs e)
    {
      IsInProgress = false;
      BootstrapApplication.Dispatcher.Invoke(() =>
      {
        if (Command.Display != Display.Full)
        {
          BootstrapApplication.Dispatcher.InvokeShutdown();
          return;
        }
        if (!HResult.Succeeded(e.Status))
        {
          Wizard.Failure();
          return;
        }
        if (e.Restart == ApplyRestart.RestartRequired &&
            MessageBox.Show(View, Strings.Str_ComputerWillBeRestarted, Strings.Str_RestartRequired,
              MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
          e.Result = Result.Restart;
        // The progress step is done: go on to the completion step.
        Wizard.Next(Wizard.CurrentStep);
      });
    }
  }
}
