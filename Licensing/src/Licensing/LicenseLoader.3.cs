using System;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;

namespace Licensing
{
  internal sealed partial class LicenseLoader
  {
    internal partial class ColorCodec
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static string BuildHeader(bool optionA, bool optionB, bool optionC, bool optionD)
      {
        string text = (string) GetTertiarySource(optionA, optionB, optionC, optionD);
        byte[] hashBytes = (byte[]) ConvertToBytes(text);
        ResetState();
        byte[] rawBytes = (byte[]) ConvertToRawBytes(text);
        text = "";
        for (int i = 0; i < rawBytes.Length; i++)
        {
          text = (string) AppendText(text, rawBytes[i].ToString(v.ResourceKeys.abj(9666)));
        }
        for (int j = 0; j < hashBytes.Length; j++)
        {
          text = (string) AppendText(text, hashBytes[j].ToString(v.ResourceKeys.abj(9674)));
        }
        text = (string) SliceText(text, 0, 20);
        string[] parts = new string[9];
        parts[0] = (string) SliceText(text, 0, 4);
        parts[1] = v.ResourceKeys.abj(9682);
        parts[2] = (string) SliceText(text, 4, 4);
        parts[3] = v.ResourceKeys.abj(9688);
        parts[4] = (string) SliceText(text, 8, 4);
        parts[5] = v.ResourceKeys.abj(9694);
        parts[6] = (string) SliceText(text, 12, 4);
        parts[7] = v.ResourceKeys.abj(9700);
        parts[8] = (string) SliceText(text, 16, 4);
        return (string) JoinParts(parts);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static string ReadPrimary(bool optionA, bool optionB, bool optionC, bool optionD)
      {
        return (string) GetQuaternarySource(optionA, optionB, optionC, optionD);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static string ReadSecondary(bool optionA, bool optionB, bool optionC, bool optionD)
      {
        return (string) GetQuinarySource(optionA, optionB, optionC, optionD);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static string BuildFooter(bool optionA, bool optionB, bool optionC, bool optionD)
      {
        string text = (string) GetPrimarySource(optionA, optionB, optionC, optionD);
        byte[] textBytes = (byte[]) ConvertToTextBytes(text);
        ResetState();
        byte[] rawBytes = (byte[]) ConvertToRawBytes(text);
        text = "";
        for (int i = 0; i < rawBytes.Length; i++)
        {
          text = (string) AppendText(text, rawBytes[i].ToString(v.ResourceKeys.abj(9706)));
        }
        for (int j = 0; j < textBytes.Length; j++)
        {
          text = (string) AppendText(text, textBytes[j].ToString(v.ResourceKeys.abj(9714)));
        }
        text = (string) SliceText(text, 0, 20);
        string[] parts = new string[9];
        parts[0] = (string) SliceText(text, 0, 4);
        parts[1] = v.ResourceKeys.abj(9722);
        parts[2] = (string) SliceText(text, 4, 4);
        parts[3] = v.ResourceKeys.abj(9728);
        parts[4] = (string) SliceText(text, 8, 4);
        parts[5] = v.ResourceKeys.abj(9734);
        parts[6] = (string) SliceText(text, 12, 4);
        parts[7] = v.ResourceKeys.abj(9740);
        parts[8] = (string) SliceText(text, 16, 4);
        return (string) JoinParts(parts);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static string BuildBody(bool optionA, bool optionB, bool optionC, bool optionD)
      {
        string text = (string) GetSecondarySource(optionA, optionB, optionC, optionD);
        byte[] textBytes = (byte[]) ConvertToTextBytes(text);
        ResetState();
        byte[] rawBytes = (byte[]) ConvertToRawBytes(text);
        text = "";
        for (int i = 0; i < rawBytes.Length; i++)
        {
          text = (string) AppendText(text, rawBytes[i].ToString(v.ResourceKeys.abj(9746)));
        }
        for (int j = 0; j < textBytes.Length; j++)
        {
          text = (string) AppendText(text, textBytes[j].ToString(v.ResourceKeys.abj(9754)));
        }
        text = (string) SliceText(text, 0, 20);
        string[] parts = new string[9];
        parts[0] = (string) SliceText(text, 0, 4);
        parts[1] = v.ResourceKeys.abj(9762);
        parts[2] = (string) SliceText(text, 4, 4);
        parts[3] = v.ResourceKeys.abj(9768);
        parts[4] = (string) SliceText(text, 8, 4);
        parts[5] = v.ResourceKeys.abj(9774);
        parts[6] = (string) SliceText(text, 12, 4);
        parts[7] = v.ResourceKeys.abj(9780);
        parts[8] = (string) SliceText(text, 16, 4);
        return (string) JoinParts(parts);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static string BuildFullText(bool optionA, bool optionB, bool optionC, bool optionD)
      {
        string text = (string) GetTertiarySource(optionA, optionB, optionC, optionD);
        byte[] textBytes = (byte[]) ConvertToTextBytes(text);
        ResetState();
        byte[] rawBytes = (byte[]) ConvertToRawBytes(text);
        text = "";
        for (int i = 0; i < rawBytes.Length; i++)
        {
          text = (string) AppendText(text, rawBytes[i].ToString(v.ResourceKeys.abj(9786)));
        }
        for (int j = 0; j < textBytes.Length; j++)
        {
          text = (string) AppendText(text, textBytes[j].ToString(v.ResourceKeys.abj(9794)));
        }
        text = (string) SliceText(text, 0, 20);
        string[] parts = new string[9];
        parts[0] = (string) SliceText(text, 0, 4);
        parts[1] = v.ResourceKeys.abj(9802);
        parts[2] = (string) SliceText(text, 4, 4);
        parts[3] = v.ResourceKeys.abj(9808);
        parts[4] = (string) SliceText(text, 8, 4);
        parts[5] = v.ResourceKeys.abj(9814);
        parts[6] = (string) SliceText(text, 12, 4);
        parts[7] = v.ResourceKeys.abj(9820);
        parts[8] = (string) SliceText(text, 16, 4);
        return (string) JoinParts(parts);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static string BuildTail(bool optionA, bool optionB, bool optionC, bool optionD)
      {
        string text = (string) GetSenarySource(optionA, optionB, optionC, optionD);
        byte[] textBytes = (byte[]) ConvertToTextBytes(text);
        ResetState();
        byte[] rawBytes = (byte[]) ConvertToRawBytes(text);
        text = "";
        for (int i = 0; i < rawBytes.Length; i++)
        {
          text = (string) AppendText(text, rawBytes[i].ToString(v.ResourceKeys.abj(9826)));
        }
        for (int j = 0; j < textBytes.Length; j++)
        {
          text = (string) AppendText(text, textBytes[j].ToString(v.ResourceKeys.abj(9834)));
        }
        text = (string) SliceText(text, 0, 20);
        string[] parts = new string[9];
        parts[0] = (string) SliceText(text, 0, 4);
        parts[1] = v.ResourceKeys.abj(9842);
        parts[2] = (string) SliceText(text, 4, 4);
        parts[3] = v.ResourceKeys.abj(9848);
        parts[4] = (string) SliceText(text, 8, 4);
        parts[5] = v.ResourceKeys.abj(9854);
        parts[6] = (string) SliceText(text, 12, 4);
        parts[7] = v.ResourceKeys.abj(9860);
        parts[8] = (string) SliceText(text, 16, 4);
        return (string) JoinParts(parts);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      private ColorCodec()
      {
        InitializeSettings();
        amm(this);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public static string FormatColor(Color color)
      {
        byte red = color.R;
        return (string) JoinThree(red.ToString(v.ResourceKeys.abj(9866)), color.G.ToString(v.ResourceKeys.abj(9874)), color.B.ToString(v.ResourceKeys.abj(9882)));
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public static Color ParseColor(object text)
      {
        return ArgbColor(ToByteValue(SliceText(text, 0, 3)), ToByteValue(SliceText(text, 3, 3)), ToByteValue(SliceText(text, 6, 3)));
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public static void AssignPair(object first, object second)
      {
        DrawIconAt(second, first, 0, 0);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public static string LoadCachedValue()
      {
        if (StringLength(CachedValue) > 0)
        {
          return (string) CachedValue;
        }
        try
        {
          string text = (string) GetPrimarySource(true, true, true, false);
          byte[] hashBytes = (byte[]) ConvertToBytes(text);
          ResetState();
          byte[] rawBytes = (byte[]) ConvertToRawBytes(text);
          text = "";
          for (int i = 0; i < rawBytes.Length; i++)
          {
            text = (string) AppendText(text, rawBytes[i].ToString(v.ResourceKeys.abj(9890)));
          }
          for (int j = 0; j < hashBytes.Length; j++)
          {
            text = (string) AppendText(text, hashBytes[j].ToString(v.ResourceKeys.abj(9898)));
          }
          text = (string) SliceText(text, 0, 20);
          string[] parts = new string[9];
          parts[0] = (string) SliceText(text, 0, 4);
          parts[1] = v.ResourceKeys.abj(9906);
          parts[2] = (string) SliceText(text, 4, 4);
          parts[3] = v.ResourceKeys.abj(9912);
          parts[4] = (string) SliceText(text, 8, 4);
          parts[5] = v.ResourceKeys.abj(9918);
          parts[6] = (string) SliceText(text, 12, 4);
          parts[7] = v.ResourceKeys.abj(9924);
          parts[8] = (string) SliceText(text, 16, 4);
          text = (string) JoinParts(parts);
          CachedValue = text;
        }
        catch
        {
          CachedValue = v.ResourceKeys.abj(9930);
        }
        return (string) CachedValue;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      static ColorCodec()
      {
        InitializeSettings();
        CachedValue = "";
        DecodeFlagA = true;
        DecodeFlagB = true;
        DecodeFlagC = true;
        DecodeFlagD = false;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetPrimarySource(bool optionA, bool optionB, bool optionC, bool optionD)
      {
        return LicenseLoader.BuildDescription(optionA, optionB, optionC, optionD);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object ConvertToBytes(object value)
      {
        return LicenseLoader.ComputeHashBytes(value);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void ResetState()
      {
        LicenseLoader.ByteCodec.ResetCrc();
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object ConvertToRawBytes(object value)
      {
        return LicenseLoader.ByteCodec.CrcAsciiBytes(value);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object AppendText(object first, object second)
      {
        return string.Concat((string) first, (string) second);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object SliceText(object text, int start, int length)
      {
        return ((string) text).Substring(start, length);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object JoinParts(object parts)
      {
        return string.Concat((string[]) parts);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetSecondarySource(bool optionA, bool optionB, bool optionC, bool optionD)
      {
        return LicenseLoader.agk(optionA, optionB, optionC, optionD);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetTertiarySource(bool optionA, bool optionB, bool optionC, bool optionD)
      {
        return LicenseLoader.agl(optionA, optionB, optionC, optionD);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetQuaternarySource(bool optionA, bool optionB, bool optionC, bool optionD)
      {
        return LicenseLoader.agn(optionA, optionB, optionC, optionD);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetQuinarySource(bool optionA, bool optionB, bool optionC, bool optionD)
      {
        return LicenseLoader.ago(optionA, optionB, optionC, optionD);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object ConvertToTextBytes(object value)
      {
        return LicenseLoader.ComputeHashBytesChecked(value);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetSenarySource(bool optionA, bool optionB, bool optionC, bool optionD)
      {
        return LicenseLoader.agm(optionA, optionB, optionC, optionD);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void InitializeSettings()
      {
        App.Bootstrap.Bootstrapper.EmptyHook();
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object JoinThree(object first, object second, object third)
      {
        return string.Concat((string) first, (string) second, (string) third);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static byte ToByteValue(object text)
      {
        return System.Convert.ToByte((string) text);
      }
    }
  }
}
