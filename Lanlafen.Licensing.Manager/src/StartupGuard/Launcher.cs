/*
 * Starts the licence manager on Windows NT platforms. If a copy is already running, it signals
 * that copy and exits. Otherwise it validates the application licence through the .NET
 * LicenseManager, then either runs a command-line job or opens the licence form.
 * NotifyRunningInstance finds another process with this assembly's name and messages its main
 * window. RunTask maps the first recognised slash argument to a LicenseTask.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Licensing;
using LicenseProviders;
using LicenseManager;
using Initialization;
using jaSGqrplax850rmv4T;
using Licensing.CompanyFiles;
using Licensing.FileHandling;
using Licensing.HardwareFiles;
using Licensing.StatusReport;
using PipeConstants;

namespace StartupGuard
{
    [LicenseProvider(typeof(AppLicenseProvider))]
    public static class Launcher
    {
        /// <summary>
        /// Message id sent to the running copy's main window by NotifyRunningInstance.
        /// </summary>
        private const int ActivateInstanceMessage = 1031;

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Main(String[] args)
        {
            // On any other platform the program ends before doing anything else.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            // When another copy is running, this one stops before any licence check.
            if (NotifyRunningInstance()) return;

            // Built from this assembly's path and later passed to the form.
            LicenseManager2 licenseFile = new LicenseManager2(typeof(Launcher).Assembly.Location);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Validate throws when the provider named in the attribute grants no valid licence, so
            // neither task mode nor the form is reached without one.
            System.ComponentModel.LicenseManager.Validate(typeof(Launcher));
            // Task mode, past the licence check: the arguments name a job, which sends its result over
            // the licence manager pipe; no window opens.
            if (RunTask(args)) return;
            ComponentInitializer.Prepare();
            Application.Run(new LicenseForm(licenseFile));
        }

        /// <summary>
        /// Runs the job of the first argument that names one: /c reports the licence status, /lf:file
        /// installs a company licence file, /hlf:file a hardware licence file, /extra[:info] asks the
        /// licence service for this machine's hardware licence. False when no argument names a job.
        /// </summary>
        internal static Boolean RunTask(String[] args)
        {
            foreach (String arg in args)
            {
                // Skips arguments shorter than two characters or not starting with the slash, such
                // as "c" or "/".
                if (arg.Length < 2 || arg[0] != PipeSettings.PipeSettings2.PathSeparators.ForwardSlash) continue;
                int colon = arg.IndexOf(PipeSettings.PipeSettings2.PathSeparators.Colon);
                // Text after the first colon is the value: none gives null, and "/lf:" gives an
                // empty string.
                String value = colon < 0 ? null : arg.Substring(colon + 1);
                LicenseTask task;
                // The tag is the text between the slash and the colon: for "/hlf:a.lic" the colon
                // is at 4, so Substring(1, 3) yields "hlf".
                switch (colon < 0 ? arg.Substring(1) : arg.Substring(1, colon - 1))
                {
                    case PipeSettings.PipeSettings2.ResultTags.ClientTag: task = new LicenseStatusReport(); break;
                    case PipeSettings.PipeSettings2.ResultTags.LicenseFileTag: task = new CompanyLicenseFileReader(value); break;
                    case PipeSettings.PipeSettings2.ResultTags.HelperFileTag: task = new HardwareLicenseFileReader(value); break;
                    case PipeSettings.PipeSettings2.ResultTags.ExtraTag: task = new LicenseFileHandlerBase(value); break;
                    // Unrecognised tags move on to the next argument.
                    default: continue;
                }
                task.Execute();
                // Only the first argument with a known tag runs, and any later ones are ignored.
                return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Boolean NotifyRunningInstance()
        {
            ProcessFilter filter = new ProcessFilter();
            filter.currentProcess = Process.GetCurrentProcess();
            String name = Assembly.GetExecutingAssembly().GetName().Name;
            // SingleOrDefault throws if two or more other processes share this name.
            Process running = Process.GetProcessesByName(name).SingleOrDefault(filter.IsOtherProcess);
            if (running == null) return false;
            SendMessage(running.MainWindowHandle, ActivateInstanceMessage, IntPtr.Zero, IntPtr.Zero);
            return true;
        }

        private sealed class ProcessFilter
        {
            public Process currentProcess;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ProcessFilter()
            {
                ComponentInitializer.Prepare();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool IsOtherProcess(Process p)
            {
                // Compares process ids, so the current process is never reported as the other
                // instance.
                return p.Id != currentProcess.Id;
            }
        }
    }
}
