/*
 * Starts the Windows Forms application after two gates: it returns at once on non-NT platforms, or
 * when another process of the same name is running, in which case that process's main window is
 * first sent message 1031. Otherwise it builds the configuration from the assembly's file path,
 * sets rendering defaults, validates the license through the attributed provider and runs
 * MainForm. The small static helpers wrap process and reflection calls behind object-typed
 * returns, which IsAnotherInstanceRunning casts back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using App.Configuration;
using App.Licensing;
using App.Forms;

namespace App.Launcher
{
	[LicenseProvider(typeof(AppLicenseProvider))]
	public static class Startup
	{
		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void RunApplication(string[] e)
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
			{
				return;
			}
			// Runs before any window exists, so a second launch signals the first instance and
			// exits without touching configuration.
			if (IsAnotherInstanceRunning())
			{
				return;
			}
			AppConfiguration configuration = new AppConfiguration(typeof(Startup).Assembly.Location);
			Application.EnableVisualStyles();
			// Both calls must come before the first window is created;
			// SetCompatibleTextRenderingDefault throws if a window already exists.
			Application.SetCompatibleTextRenderingDefault(false);
			// Validate throws a LicenseException when AppLicenseProvider rejects the type, so
			// MainForm is never constructed.
			LicenseManager.Validate(typeof(Startup));
			Application.Run(new MainForm(configuration));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool IsAnotherInstanceRunning()
		{
			ProcessMatcher matcher = new ProcessMatcher();
			matcher.currentProcess = (Process)GetCurrentProcess();
			string name = (string)GetSimpleName(GetAssemblyName(GetExecutingAssembly()));
			Process process = Enumerable.SingleOrDefault(
				(IEnumerable<Process>)GetProcessesByName(name),
				new Func<Process, bool>(matcher.IsOtherProcess));
			if (process == null)
			{
				return false;
			}
			SendMessage(GetMainWindowHandle(process), 1031, IntPtr.Zero, IntPtr.Zero);
			return true;
		}

		private sealed class ProcessMatcher
		{
			public Process currentProcess;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool IsOtherProcess(Process p)
			{
				// Process objects from separate calls are distinct instances, so the current
				// process is recognised by comparing ids.
				return !(GetProcessId(p) == GetProcessId(currentProcess));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetProcessId(object process)
			{
				return ((Process)process).Id;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCurrentProcess()
		{
			return Process.GetCurrentProcess();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExecutingAssembly()
		{
			return Assembly.GetExecutingAssembly();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAssemblyName(object assembly)
		{
			return ((Assembly)assembly).GetName();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSimpleName(object assemblyName)
		{
			return ((AssemblyName)assemblyName).Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetProcessesByName(object name)
		{
			return Process.GetProcessesByName((string)name);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static IntPtr GetMainWindowHandle(object process)
		{
			return ((Process)process).MainWindowHandle;
		}
	}
}
