// Part of the in-memory stand-in for Lanlafen.Orm: tells woven entity classes (whose constructors call
// Initialize(typeof(X)) themselves) from plain ones, whose initialization the Entity constructor completes.
using System;
using System.Reflection;

namespace Lanlafen.Orm.Internals
{
  internal static class WeavingDetector
  {
    private static readonly MethodInfo initialize = typeof(Persistent).GetMethod("Initialize", BindingFlags.Instance | BindingFlags.NonPublic);

    public static bool CallsInitialize(Type type)
    {
      foreach (var ctor in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
        var il = ctor.GetMethodBody()?.GetILAsByteArray();
        if (il == null)
          continue;
        // call (0x28) / callvirt (0x6F) followed by a method token.
        for (var i = 0; i + 4 < il.Length; i++) {
          if (il[i] != 0x28 && il[i] != 0x6F)
            continue;
          var token = BitConverter.ToInt32(il, i + 1);
          try {
            if (type.Module.ResolveMethod(token, type.IsGenericType ? type.GetGenericArguments() : null, null) == initialize)
              return true;
          }
          catch (ArgumentException) {
          }
          catch (BadImageFormatException) {
          }
        }
      }
      return false;
    }
  }
}
