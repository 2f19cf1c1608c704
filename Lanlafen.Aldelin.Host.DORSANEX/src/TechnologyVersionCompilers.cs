/*
 * Gives the ORM a query expression for TechnologyVersion.Name, so that queries using the name can
 * be translated.
 */
using System;
using Lanlafen.Orm;
using System.Linq.Expressions;
using Lanlafen.Core;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[CompilerContainer(typeof (Expression))]
public static class TechnologyVersionCompilers
{
  [Compiler(typeof (TechnologyVersion), nameof(TechnologyVersion.Name), TargetKind.PropertyGet)]
  public static Expression GetTechnologyVersionName(Expression d)
  {
    // BindParameters puts d in place of the version parameter. For technology "Frame" and version
    // 3 the result is "Frame #3", and a null version gives null.
    return ((Expression<Func<TechnologyVersion,string>>)(version=>version==null ? null : (version.Technology.Name + " #" + version.VersionNumber))).BindParameters(d);
  }
}
