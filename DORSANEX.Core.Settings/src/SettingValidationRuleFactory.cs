/*
 * Builds validation rules for settings. Each rule returns a localized error from GetError, or an
 * empty string when the value passes. Its ToString writes its named rule entries as JSON. Every
 * property access and every Integer call creates a new rule. IntegerRule's limit methods mutate
 * the rule and return that same instance for chaining.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DORSANEX.Core.Localization;
using Newtonsoft.Json;

namespace DORSANEX.Core.Settings
{
  public class SettingValidationRuleFactory
  {
    private readonly Func<string, string> localizer;

    public SettingValidationRuleFactory(ILocalizationService localizationService)
    {
      localizer = (x => localizationService.Translate(x));
    }


    /// <summary>
    /// Uses the localizer passed here, not the one built in the constructor.
    /// </summary>
    public IIntegerRule Integer(Func<string, string> localizer)
    {
      return new IntegerRule(localizer);
    }
    
    public ISettingValidation Email => new EmailRule(localizer);

    public ISettingValidation Url => new RegexRule(localizer, @"^(https?|ftp)://[^\s/$.?#][^\s]*$");
    /// <summary>
    /// Also accepts text starting with a dot, and the empty string; Convert.ToString turns null
    /// into an empty string, so null passes too.
    /// </summary>
    public ISettingValidation WebUrlOrEmpty => new RegexRule(localizer, @"^((https?://[^\s/$.?#][^\s]*)|(\.[^\s]+)|())$");

    public ISettingValidation Host => new RegexRule(localizer, @"^[^\s/$.?:/][^\s:/?]*$");
    
    /// <summary>
    /// Same as Host plus an optional colon and digits, so "db:5432" passes here but fails under
    /// Host.
    /// </summary>
    public ISettingValidation HostWithPort => new RegexRule(localizer, @"^[^\s/$.?:/][^\s:/?]*(:\d+)?$");

    /// <summary>
    /// An optional word character and colon, then no quote, angle bracket, pipe, ?, * or further
    /// colon; "C:\data" passes and "C:\a:b" fails.
    /// </summary>
    public ISettingValidation Path => new RegexRule(localizer, @"^(\w:)?[^""<>|?*:]*$");

    /// <summary>
    /// Writes a delegate entry as the result of invoking it with no arguments. Reading is
    /// unsupported, so rule JSON is output only.
    /// </summary>
    private class FuncJsonConverter : JsonConverter
    {
      public static FuncJsonConverter Instance = new FuncJsonConverter();

      /// <inheritdoc />
      public override bool CanConvert(Type objectType)
      {
        return typeof(Delegate).IsAssignableFrom(objectType);
      }

      /// <inheritdoc />
      public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
      {
        throw new NotSupportedException();
      }

      /// <inheritdoc />
      public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
      {
        serializer.Serialize(writer, ((Delegate)value).DynamicInvoke());

      }
    }

    private abstract class Rule : ISettingValidation
    {
      protected readonly Func<string, string> localizer;
      private readonly Dictionary<string, object> knockoutRules= new ();

      public Rule(Func<string, string> localizer, params (string, object)[] knockoutRules)
      {
        this.localizer = localizer;
        AddKnockoutRules(knockoutRules);
      }

      public override string ToString()
      {
        return JsonConvert.SerializeObject(knockoutRules, new JsonConverter[] { FuncJsonConverter.Instance });
      }

      protected void AddKnockoutRules(params (string, object)[] knockoutRules)
      {
        foreach( var kv in knockoutRules )
        {
          var (key, rule) = kv;
          // Dictionary.Add throws ArgumentException on a repeated key, so setting the same limit
          // twice on one IntegerRule fails.
          this.knockoutRules.Add(key, rule);
        }
      }

      public abstract string GetError(object value);
    }

    private class EmailRule : Rule
    {
      public EmailRule(Func<string, string> localizer) : base(localizer, ("email", true))
      { }

      public override string GetError(object value)
      {
        var str = Convert.ToString(value);
        // Requires exactly one @ with non-blank text on each side: "a@b" passes and "a@b@c" fails.
        // Null becomes an empty string and fails.
        if (!Regex.Match(str, @"^[^@\s]+@[^@\s]+$").Success)
        {
          return string.Format(localizer("InvalidEmailAddressX"), str);
        }
        return "";
      }
    }

    private class RegexRule : Rule
    {
      private readonly string pattern;

      public RegexRule(Func<string, string> localizer, string pattern) : base(localizer, ("pattern", pattern))
      {
        this.pattern = pattern;
      }

      public override string GetError(object value)
      {
        if (!Regex.Match(Convert.ToString(value), pattern).Success)
        {
          return localizer("WrongValuesProvidedFor");
        }
        return "";
      }
    }

    private class IntegerRule : Rule, IIntegerRule
    {
      private readonly List<Func<long, string>> additionalChecks = new List<Func<long, string>>();

      public IntegerRule(Func<string, string> localizer) : base(localizer, ("digit", true), ("required", new
      {
        message = localizer("ValueMustBeANumber"),
        isEnabled = true
      }))
      { }

      public override string GetError(object value)
      {
        if(value is long l)
          return CheckValue(l);
        
        // Non-long inputs are parsed from text, so an int 5 becomes 5, while "5.0" returns the
        // InvalidIntegerX message.
        var str = Convert.ToString(value);
        if (!long.TryParse(str, out long i))
        {
          return string.Format(localizer("InvalidIntegerX"), str);
        }
        return CheckValue(i);
      }

      public IIntegerRule WithMaximalValue(long value)
      {
        AddKnockoutRules(("max", value));
        additionalChecks.Add((v) =>  v > value ? string.Format(localizer("ValueXShouldBeLessOrEqualThanY"),  v,  value) : "");
        return this;
      }

      public IIntegerRule WithMinimalValue(long value)
      {
        AddKnockoutRules(("min", value));
        additionalChecks.Add((v)=> v < value ? string.Format(localizer("ValueXShouldBeGreaterOrEqualThanY"), v, value) : "");
        return this;
      }

      private string CheckValue(long i)
      {
        // Checks run in the order they were added, and the first message wins: with minimum 1
        // added before maximum 10, a value of 0 gets the minimum message.
        return additionalChecks.Select(check => check(i))
          .FirstOrDefault(result => !string.IsNullOrEmpty(result)) ?? string.Empty;
      }
    }
  }
}
