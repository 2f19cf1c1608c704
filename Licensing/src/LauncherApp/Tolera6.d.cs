/*
 * Starts the launcher on Windows NT platforms only and keeps it to a single instance. If another
 * process with the same assembly name is running, StartApplication sends that process's main
 * window a message and exits. Otherwise it validates the license for Program through the
 * component-model license manager and runs the license manager form. The remaining members are
 * thin non-inlined wrappers around process and reflection calls.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using y;
using App.Licensing;
using App.Bootstrap;
using LicenseManager;

namespace LauncherApp
{
    [LicenseProviderAttribute(typeof(AppLicenseProvider))]
    public static class Program
    {
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void StartApplication(string[] e)
        {
            // On any other platform the method returns without showing any UI.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return;
            }
            // An existing instance wins, so this process quits before creating the license
            // checker.
            if (ActivateRunningInstance())
            {
                return;
            }
            // The checker is given this assembly's own file path and is then handed to the form.
            LicenseChecker checker = new LicenseChecker(typeof(Program).Assembly.Location);
            // SetCompatibleTextRenderingDefault throws if a window already exists, so both
            // settings must come before the form is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Validate throws LicenseException when no valid license is granted, so
            // Application.Run is never reached.
            System.ComponentModel.LicenseManager.Validate(typeof(Program));
            Bootstrapper.EmptyHook();
            Application.Run(new LicenseManagerForm(checker));
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static bool ActivateRunningInstance()
        {
            Process currentProcess = Process.GetCurrentProcess();
            string productName = Assembly.GetExecutingAssembly().GetName().Name;
            // Processes are matched by assembly name, and this process is excluded by Id.
            // SingleOrDefault throws if two or more other matches exist.
            Process alreadyRunningProcess = Process.GetProcessesByName(productName).SingleOrDefault(p => p.Id != currentProcess.Id);
            if (alreadyRunningProcess == null)
            {
                return false;
            }
            // SendMessage waits until the other window has handled message 1031.
            SendMessage(alreadyRunningProcess.MainWindowHandle, 1031, IntPtr.Zero, IntPtr.Zero);
            return true;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static bool ReturnTrue()
        {
            return true;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static bool ReturnFalse()
        {
            return false;
        }

        /// <summary>
        /// These wrappers return their results typed as object, so a caller must cast back to the
        /// real type.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetCurrentProcess()
        {
            return Process.GetCurrentProcess();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetExecutingAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetAssemblyName(object e)
        {
            return ((Assembly)e).GetName();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetAssemblyNameText(object e)
        {
            return ((AssemblyName)e).Name;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetProcessesByName(object e)
        {
            return Process.GetProcessesByName((string)e);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static IntPtr GetMainWindowHandle(object e)
        {
            return ((Process)e).MainWindowHandle;
        }
    }
}
