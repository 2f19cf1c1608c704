/*
 * Entry point of the managed bootstrapper UI. When the process lacks administrator rights, it
 * relaunches the bundle elevated with equivalent switches and quits. Otherwise it routes Trace
 * output into the engine log, hooks unhandled-exception handlers and publishes the UI dispatcher
 * through a static property. It then creates the model, asks the engine to detect packages, and
 * blocks in the dispatcher loop until that loop ends, after which it tells the engine to quit.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security.Principal;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Windows;
using System.Windows.Threading;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Стартовое приложение инсталлятора.
  /// </summary>
  [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
  public class BootstrapApplication : BootstrapperApplication
  {
    /// <summary>
    /// Диспетчер.
    /// </summary>
    public static Dispatcher Dispatcher { get; set; }

    /// <summary>
    /// Версия сетапов.
    /// </summary>
    public Version BundleVersion { get; set; }
    
    /// <summary>Определяет права администратора. </summary>
    protected bool IsAdmin()
    {
      // Checks the current process token, so a non-elevated session returns false even for an
      // account that belongs to the Administrators group.
      return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
    }

    /// <summary>
    /// Выполняется при запуске <see cref="BootstrapperApplication"/>.
    /// </summary>
    protected override void Run()
    {
      if (!IsAdmin())
      {
        // Relaunches the original bundle file rather than the current process path.
        var exePath = Engine.StringVariables["WixBundleOriginalSource"];
        Engine.Log(LogLevel.Standard, "Restarting installer under admin privileges.");
        try
        {
          // The "runas" verb triggers an elevation prompt; if the user declines it, Process.Start
          // throws and the catch below logs the failure.
          var startInfo = new ProcessStartInfo {FileName = exePath, Arguments = GetRelaunchArguments(), Verb = "runas"};
          Process.Start(startInfo);
          Engine.Log(LogLevel.Standard, "Installer restarted under admin privileges.");
        }
        catch (Exception ex)
        {
          Engine.Log(LogLevel.Standard, "Installer process did not restart due to exception: " + ex.Message);
        }
        // Reached whether or not the relaunch succeeded, so this non-elevated instance always
        // exits with code 0.
        Engine.Quit(0);
        return;
      }
      
      BundleVersion = Engine.VersionVariables["WixBundleVersion"];
      // Registered before anything else traces, so the startup message below already reaches the
      // bundle log.
      Trace.Listeners.Add(new InstallerTraceListener(Engine));
      Trace.Write($"Running Bootstrap Application. Version {BundleVersion}");
      AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
      Dispatcher.CurrentDispatcher.UnhandledException += DispatcherOnUnhandledException;
      // Published statically so other code can marshal work onto this UI thread.
      Dispatcher = Dispatcher.CurrentDispatcher;
      // ReSharper disable once ObjectCreationAsStatement
      new Model(this);
      // Detection is requested before the message loop starts; engine callbacks are then handled
      // while Dispatcher.Run blocks.
      Engine.Detect();
      Dispatcher.Run();
      // Runs only after the dispatcher loop has been shut down.
      Engine.Quit(0);
    }

    /// <summary>
    /// Burn takes its own switches out of the command line, so the display mode, the action and
    /// /norestart are given again from <see cref="BootstrapperApplication.Command"/>; the arguments
    /// Burn did not process follow as they came.
    /// </summary>
    private string GetRelaunchArguments()
    {
      // Example: quiet display, uninstall and never-restart with the remaining command line FOO=1
      // give "/quiet /uninstall /norestart FOO=1"; Trim drops the leading space, and the trailing
      // space left when the command line is empty.
      var arguments = string.Empty;
      if (Command.Display == Display.None)
        arguments += " /quiet";
      else if (Command.Display == Display.Passive)
        arguments += " /passive";
      if (Command.Action == LaunchAction.Uninstall)
        arguments += " /uninstall";
      else if (Command.Action == LaunchAction.Repair)
        arguments += " /repair";
      else if (Command.Action == LaunchAction.Modify)
        arguments += " /modify";
      if (Command.Restart == Restart.Never)
        arguments += " /norestart";
      return (arguments + " " + Command.CommandLine).Trim();
    }

    private void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs eventArgs)
    {
      // Only logs the exception; this handler cannot keep the process alive.
      Trace.TraceError("UnhandledException: {0}", eventArgs.ExceptionObject);
    }

    private void DispatcherOnUnhandledException(object sender,
      DispatcherUnhandledExceptionEventArgs eventArgs)
    {
      Trace.TraceError(eventArgs.Exception.Message + Environment.NewLine +
                       eventArgs.Exception.StackTrace);
      MessageBox.Show(eventArgs.Exception.Message, Strings.Str_Error, MessageBoxButton.OK,
        MessageBoxImage.Hand);
      // Marking the exception handled keeps the dispatcher loop, and thus the installer UI,
      // running after the message box.
      eventArgs.Handled = true;
    }
  }
}
