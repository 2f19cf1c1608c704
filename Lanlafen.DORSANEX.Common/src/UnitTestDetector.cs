/*
 * Reports whether an NUnit framework assembly is loaded. The static constructor checks the loaded
 * assemblies once, by case-insensitive name prefix, so assemblies loaded afterwards are not seen.
 */
using System;
using System.Reflection;

namespace Lanlafen.DORSANEX.Common
{
	public static class UnitTestDetector
	{
		static UnitTestDetector()
		{
			var assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly assem in assemblies)
			{
				if (assem.FullName.ToLowerInvariant().StartsWith("nunit.framework"))
				{
					_runningFromNUnit = true;
					break;
				}
			}
		}

		private static bool _runningFromNUnit;

		/// <summary>
		/// Gets a value indicating whether running from NUnit.
		/// </summary>
		public static bool IsRunningFromNUnit => _runningFromNUnit;
	}
}
