/*
 * ComputeModPow runs the Euclidean algorithm on the modulus o and the value e. CombineValues
 * returns a pair used as quotient and remainder. The method keeps the last two quotients and
 * remainders and builds a coefficient sequence through a ModularCipher made from the modulus. It
 * throws ArithmeticException unless the last non-zero remainder is 1, meaning e and the modulus
 * share no factor. A modulus whose aoy is 1 takes a one-word shortcut instead. The other static
 * members wrap BigNumber operators and conversions so that values pass as object.
 */
using System;

namespace Licensing
{
  internal sealed partial class LicenseLoader
  {
    private sealed partial class ModularArithmetic
      {
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] public static BigNumber ComputeModPow(object e, object o) 
        {
          BigNumber modulus = (BigNumber)o;
          // The shortcut reduces e by the single word aoz[0] and returns that uint as a BigNumber
          // without running the loop.
          if (modulus.aoy == 1u)
          {
            return (BigNumber)ToLargeNumber(ReduceByUint(e, ((uint[])modulus.aoz)[0]));
          }
          // The coefficients start as 0 and 1, the usual seeds of the extended Euclidean sequence.
          BigNumber[] coefficients = new BigNumber[2];
          coefficients[0] = (BigNumber)IntToLargeNumber(0);
          coefficients[1] = (BigNumber)IntToLargeNumber(1);
          BigNumber[] quotients = new BigNumber[2];
          BigNumber[] remainders = new BigNumber[2];
          remainders[0] = (BigNumber)IntToLargeNumber(0);
          remainders[1] = (BigNumber)IntToLargeNumber(0);
          int step = 0;
          BigNumber dividend = modulus;
          BigNumber divisor = (BigNumber)e;
          ModularCipher cipher = new ModularCipher(modulus);
          // With e equal to zero the loop never runs, remainders[0] stays 0 and the check below
          // throws.
          while (IsNotEqualTo(divisor, 0u))
          {
            // A coefficient needs the quotient from two steps back, so updates begin only once two
            // quotients exist.
            if (step > 1)
            {
              BigNumber next = (BigNumber)ModularExponent(cipher, coefficients[0], Multiply(coefficients[1], quotients[0]));
              coefficients[0] = coefficients[1];
              coefficients[1] = next;
            }
            // Element 0 is used as the quotient and element 1 as the remainder, which becomes the
            // next divisor.
            BigNumber[] division = (BigNumber[])CombineValues(dividend, divisor);
            quotients[0] = quotients[1];
            quotients[1] = division[0];
            remainders[0] = remainders[1];
            remainders[1] = division[1];
            dividend = divisor;
            divisor = division[1];
            step++;
          }
          // Trace with modulus 7 and e 3. Step 0 gives quotient 2 and remainder 1. Step 1 gives
          // quotient 3 and remainder 0, so the loop ends with remainders[0] equal to 1 and the
          // check passes.
          if (IsNotEqualTo(remainders[0], 1u))
          {
            throw new System.ArithmeticException(v.ResourceKeys.abj(11210));
          }
          // The final coefficient is built the same way as inside the loop, from coefficients[0]
          // and coefficients[1] times quotients[0]. In the 7 and 3 trace that is 0 combined with 1
          // times 2.
          return (BigNumber)ModularExponent(cipher, coefficients[0], Multiply(coefficients[1], quotients[0]));
        }

      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] public ModularArithmetic() 
        {
          InitializeRuntime();
          asq(this);
        }
      /// <summary>
      /// Casts the operand to BigNumber and calls its apf method.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static void ReleaseOperand(object e)
        {
          ((BigNumber)e).apf();
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static bool AlwaysTrue()
        {
          return true;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static bool AlwaysFalse()
        {
          return false;
        }
      /// <summary>
      /// Conversions into BigNumber go through its implicit operators from uint and int.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object ToLargeNumber(uint e)
        {
          return (BigNumber)e;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static ModularResult CreateModularResult(object e, object o)
        {
          return arj(e, o);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object IntToLargeNumber(int e)
        {
          return (BigNumber)e;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object ScaleByUint(object e, uint o)
        {
          return arn(e, o);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object ShiftLeft(object e, int o)
        {
          return (BigNumber)e << o;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object ShiftRight(object e, int o)
        {
          return (BigNumber)e >> o;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object Remainder(object e, object o)
        {
          return (BigNumber)e % (BigNumber)o;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static bool IsEqualTo(object e, uint o)
        {
          return (BigNumber)e == o;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static uint RemainderUint(object e, uint o)
        {
          // The remainder of a BigNumber by a uint comes back as a uint.
          return (BigNumber)e % o;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static uint ReduceByUint(object e, uint o)
        {
          return arw(e, o);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object Multiply(object e, object o)
        {
          return (BigNumber)e * (BigNumber)o;
        }
      /// <summary>
      /// Casts the first argument to ModularCipher and passes the other two to its aqh method, so
      /// the result is tied to the modulus the cipher was built with.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object ModularExponent(object e, object o, object p)
        {
          return ((ModularCipher)e).aqh((BigNumber)o, (BigNumber)p);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object CombineValues(object e, object o)
        {
          return aro(e, o);
        }
      /// <summary>
      /// Compares a BigNumber with a uint through BigNumber's inequality operator; the loop uses it
      /// to stop at a zero divisor.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static bool IsNotEqualTo(object e, uint o)
        {
          return (BigNumber)e != o;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static void InitializeRuntime()
        {
          App.Bootstrap.Bootstrapper.EmptyHook();
        }
    }
  }
}
