using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Lanlafen.Aldelin.Host.Base;

public class TextParametersReplacer
{
  public const string EMPTY_VALUE = "{empty}";

  /// <summary>
  /// Заменяет все {параметры} в строке на значения из списка <paramref name="parameters"/>
  /// И если не удается сопоставить значение - заменяет на пустое значение
  /// </summary>
  /// <param name="text">Строка с параметрами</param>
  /// <param name="parameters">Сопоставление параметров и их значений</param>
  /// <returns>Строка с замененными параметрами</returns>
  public string ReplaceParameters(string text, Dictionary<string,string> parameters)
  {
    if(text == null)
    {
      throw new ArgumentNullException(nameof(text));
    }
    if(parameters == null)
    {
      parameters = new Dictionary<string, string>();
    }
    
    // Matches the innermost braces with no nested braces. For "Hi {name}" with name="Bob" the
    // result is "Hi Bob". An unknown key, or a value that is null or empty, gives "{empty}". A
    // null dictionary is treated as empty, so every parameter becomes "{empty}".
    string returnStr = RegexExpression.Replace(text,(m) =>
    {
      // Trim removes every leading and trailing brace, so "{x}" gives the key "x".
      string value = m.Value.Trim('{', '}');
      if(parameters.TryGetValue(value, out var result))
      {
        result = string.IsNullOrEmpty(result) ? EMPTY_VALUE : result;
        return result; 
      }
      return EMPTY_VALUE;
    });

    return returnStr;
  }

  private readonly Regex RegexExpression = new Regex("{[^{}]*}");
}
