/*
 * Lets queries that read MaintenanceRuleVersion.Name translate to an expression giving rule name,
 * " #" and version number, or null for a null version.
 */
using System;
using System.Linq.Expressions;
using Lanlafen.Core;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[CompilerContainer(typeof(Expression))]
	public static class MaintenanceRuleVersionCompilers
	{
		[Compiler(typeof(MaintenanceRuleVersion), "Name", TargetKind.PropertyGet)]
		public static Expression GetTechnologyVersionName(Expression d)
		{
			return ((Expression<Func<MaintenanceRuleVersion, string>>)((version) => version == null ? null : version.MaintenanceRule.Name + " #" + version.VersionNumber)).BindParameters(d);
		}
	}
}
