/*
 * Lets queries use Job.IsImported by rewriting its getter as ExternalIdentifier != null.
 */
using System.Linq.Expressions;
using Lanlafen.Core;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[CompilerContainer(typeof (Expression))]
	public static class JobCompilers
	{
		/// <summary>
		/// BindParameters puts d in place of the lambda's job parameter.
		/// </summary>
		[Compiler(typeof (Job), "IsImported", TargetKind.PropertyGet)]
		public static Expression GetJobIsImported(Expression d)
			=> ((LambdaExpression) ((Expression<System.Func<Job, bool>>) (job => job.ExternalIdentifier != null))).BindParameters(d);
	}
}
