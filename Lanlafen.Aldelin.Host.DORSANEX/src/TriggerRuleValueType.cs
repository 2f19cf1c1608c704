/*
 * Five value types numbered 1 to 5; zero matches no member.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum TriggerRuleValueType
    {
      String = 1,
      Number = 2,
      DateTime = 3,
      TimeSpan = 4,
      FloatNumber = 5
    }
}
