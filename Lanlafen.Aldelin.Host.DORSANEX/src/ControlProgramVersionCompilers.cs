using System;
using System.Linq.Expressions;
using Lanlafen.Core;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Выражения преобразований для версии программы для ЧПУ
/// </summary>
[CompilerContainer(typeof(Expression))]
public static class ControlProgramVersionCompilers
{
  /// <summary>
  /// Преобразование версии программы по ЧПУ в строчное представление SQL
  /// </summary>
  [Compiler(typeof(VersionOfControlProgram), nameof(VersionOfControlProgram.Name), TargetKind.PropertyGet)]
  public static Expression GetControlProgramVersionName(Expression d)
  {
    // This is the query form of VersionOfControlProgram.Name and yields the same "<program name>
    // #<number>" text, e.g. "Mill A #3". BindParameters replaces the lambda parameter with the
    // incoming expression d.
    return
      ((Expression<Func<VersionOfControlProgram, string>>)(version =>
                                                           version.ControlProgram.Name + " #" + version.VersionNumber.ToString())).BindParameters(
        d);
  }
}
