/*
 * Groups static call forwarders, an exception type, an error record and part of a reader's state.
 * The forwarders in CompressionStream take every argument as object, cast it to ErrorLog,
 * CsvWriter, IniReader, IEntryContainer, ArrayList or TextWriter, and call one member, so callers
 * hold only object references. ParseException reads its two codes from an IniReader kept as
 * payload (line count and the mode field) and folds them into Message and serialized data.
 * ErrorReport holds severity, title, message and detail, and IniReader exposes its counters, flags
 * and accumulated text through getter and setter methods. The constructors of ParseException,
 * ErrorReport and BuildStampAttribute each call Bootstrap.StartupRegistry.Initialize before
 * setting their own fields.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace App.Cryptography.Rsa
{
  internal sealed partial class CipherHelper
  {
    internal sealed partial class CompressionStream
    {
      /// <summary>
      /// Each forwarder casts its object arguments to the concrete type and calls one member. An
      /// argument of another type raises InvalidCastException before that call, and NoInlining
      /// keeps every forwarder as its own call frame.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object CallGetText(object log)
      {
        return ((ErrorLog)log).GetText();
      }

      /// <summary>
      /// Key then value go to WriteKeyValue in that order; a null object casts to a null string
      /// without error, so null checks are left to CsvWriter.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CallWriteField(object writer, object key, object value)
      {
        ((CsvWriter)writer).WriteKeyValue((string)key, (string)value);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object CallGetItem(object log, int index)
      {
        // The index is passed on unchanged, so range checking is left to ErrorLog.GetItem.
        return ((ErrorLog)log).GetItem(index);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static ReaderState CallGetSeverity(object report)
      {
        // The severity uses the same ReaderState enum that IniReader reports as its status.
        return ((ErrorReport)report).GetSeverity();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object CallGetTitle(object report)
      {
        return ((ErrorReport)report).GetTitle();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object CallGetMessage(object report)
      {
        return ((ErrorReport)report).GetMessage();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object CallGetDetail(object report)
      {
        return ((ErrorReport)report).GetDetail();
      }

      /// <summary>
      /// Name, key and value reach WriteElement in this order, so swapping arguments at a call site
      /// silently swaps fields.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CallWriteFieldWithTag(object writer, object name, object key, object value)
      {
        ((CsvWriter)writer).WriteElement((string)name, (string)key, (string)value);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int CallGetLength(object log)
      {
        return ((ErrorLog)log).GetLength();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int CallGetCount(object container)
      {
        // Count is read through the IEntryContainer interface, so any implementation of it is
        // accepted here.
        return ((IEntryContainer)container).Count;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CallFlush(object writer)
      {
        ((CsvWriter)writer).Close2();
      }

      /// <summary>
      /// Any TextWriter subclass is accepted; TextWriter.Close also disposes the writer.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CallCloseWriter(object writer)
      {
        ((TextWriter)writer).Close();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CallSetAutoFlush(object reader, bool value)
      {
        ((IniReader)reader).SetAutoFlush(value);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static ReaderState CallGetStatus(object reader)
      {
        return ((IniReader)reader).GetStatus();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object CallGetTrailer(object reader)
      {
        return ((IniReader)reader).GetTrailer();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int CallAddItem(object list, object item)
      {
        // Returns the zero-based index that ArrayList.Add gave the item; null items are accepted.
        return ((ArrayList)list).Add(item);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CallAppend(object log, object text)
      {
        ((ErrorLog)log).Append((string)text);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object CallGetHeader(object reader)
      {
        return ((IniReader)reader).GetHeader();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object CallLookupEntry(object container, object key)
      {
        return ((IEntryContainer)container).FindRecord((string)key);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CallRemoveEntry(object container, object key)
      {
        ((IEntryContainer)container).RemoveRecord((string)key);
      }

      /// <summary>
      /// The second argument must be an ErrorLog; it is stored in the container through AddRecord.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CallAddSink(object container, object log)
      {
        ((IEntryContainer)container).AddRecord((ErrorLog)log);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object CallGetFooter(object reader)
      {
        return ((IniReader)reader).GetFooter();
      }

      /// <summary>
      /// The three strings are forwarded to Replace in the order given.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CallReplace(object log, object first, object second, object third)
      {
        ((ErrorLog)log).Replace((string)first, (string)second, (string)third);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool CallIsOpen(object reader)
      {
        // The bool is whatever IniReader.ReadValue returns, so calling this runs that method
        // rather than reading a field.
        return ((IniReader)reader).ReadValue();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CallClose(object reader)
      {
        ((IniReader)reader).CloseReader();
      }

      /// <summary>
      /// The flag reaches IniReader through SetTrimValues, which backs the trimValues field that
      /// IsClosed returns.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CallSetDirty(object reader, bool value)
      {
        ((IniReader)reader).SetTrimValues(value);
      }

      /// <summary>
      /// The argument must be a char[]; it is handed to IniReader as its separator set.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CallWriteChars(object reader, object separators)
      {
        ((IniReader)reader).SetSeparators((char[])separators);
      }

      /// <summary>
      /// SetReadOnly writes the ignoreComments field, as shown further down.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CallSetReadOnly(object reader, bool value)
      {
        ((IniReader)reader).SetReadOnly(value);
      }
    }

    [Serializable]
    internal sealed class ParseException : SystemException
    {
      /// <summary>
      /// Reader that supplies both codes. While it is null, GetErrorCode and GetSubCode return 0
      /// and Message is the plain base message.
      /// </summary>
      private object payload;

      /// <summary>
      /// The parameterless constructor replaces this with a resource string and the single-string
      /// constructor with the message; the other two constructors keep the placeholder.
      /// </summary>
      private object resourceKey = "<Unknown>";

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public int GetErrorCode()
      {
        // The error code is the payload reader's line count via ReadCode, or 0 without a payload,
        // so a real line count of 0 and a missing payload look the same.
        bool flag = payload != null;
        int result;
        if (flag)
        {
          result = ReadCode(payload);
        }
        else
        {
          result = 0;
        }
        return result;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public int GetSubCode()
      {
        // The sub code is the payload reader's mode field, read through GetPosition by
        // ReadSubCode.
        bool flag = payload != null;
        int result;
        if (flag)
        {
          result = ReadSubCode(payload);
        }
        else
        {
          result = 0;
        }
        return result;
      }

      public override string Message
      {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
          bool flag = payload == null;
          string result;
          if (flag)
          {
            result = base.Message;
          }
          else
          {
            // Arguments are ordered base message, sub code, error code. With base message "x",
            // mode 3 and line count 12 the array is {"x", 3, 12}, and the resource format picks
            // them by index; InvariantCulture keeps number formatting independent of the thread
            // culture.
            result = (string)FormatMessage(GetInvariantCulture(), global::ResourceStrings.Strings.GetString(9062), new object[]
            {
              base.Message,
              GetSubCode(),
              GetErrorCode()
            });
          }
          return result;
        }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public ParseException()
      {
        WriteTrace();
        resourceKey = global::ResourceStrings.Strings.GetString(9128);
      }

      /// <summary>
      /// The inner exception is kept by the base constructor; resourceKey stays at its placeholder.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public ParseException(string e, Exception o) : base(e, o)
      {
        WriteTrace();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public ParseException(string e) : base(e)
      {
        WriteTrace();
        resourceKey = e;
      }

      /// <summary>
      /// No payload is restored here, so a deserialized instance reports codes 0 and the base
      /// message.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      protected ParseException(SerializationInfo e, StreamingContext o) : base(e, o)
      {
        WriteTrace();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public override void GetObjectData(SerializationInfo e, StreamingContext o)
      {
        base.GetObjectData(e, o);
        // The two codes are added only when a payload exists; otherwise only the base exception
        // data is written.
        bool flag = payload != null;
        if (flag)
        {
          // The sub code is written before the error code, each under a name taken from the
          // resource strings.
          AddIntValue(e, global::ResourceStrings.Strings.GetString(9174), ReadSubCode(payload));
          AddIntValue(e, global::ResourceStrings.Strings.GetString(9198), ReadCode(payload));
        }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int ReadCode(object reader)
      {
        return ((IniReader)reader).GetLineNumber();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int ReadSubCode(object reader)
      {
        return ((IniReader)reader).GetPosition();
      }

      /// <summary>
      /// Returned as object; FormatMessage casts it back to IFormatProvider.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetInvariantCulture()
      {
        return CultureInfo.InvariantCulture;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object FormatMessage(object provider, object format, object args)
      {
        // The args array has three items, so a format placeholder with index above 2 makes
        // string.Format throw FormatException.
        return string.Format((IFormatProvider)provider, (string)format, (object[])args);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void WriteTrace()
      {
        Bootstrap.StartupRegistry.Initialize();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void AddIntValue(object info, object name, int value)
      {
        ((SerializationInfo)info).AddValue((string)name, value);
      }
    }

    /// <summary>
    /// Attribute whose constructor runs the startup initializer whenever the attribute is
    /// instantiated, such as when it is read by reflection.
    /// </summary>
    internal class BuildStampAttribute : Attribute
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      public BuildStampAttribute(ulong stamp)
      {
        RecordTrace();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void RecordTrace()
      {
        Bootstrap.StartupRegistry.Initialize();
      }
    }

    [BuildStamp(9223372036854775908uL)]
    internal class ErrorReport
    {
      /// <summary>
      /// Until the constructor runs, severity is Error and title and message hold
      /// "&lt;Unknown&gt;".
      /// </summary>
      private ReaderState severity = ReaderState.Error;

      private object title = "<Unknown>";

      private object message = "<Unknown>";

      /// <summary>
      /// Null until set, so GetDetail can return null.
      /// </summary>
      private object detail;

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public ReaderState GetSeverity()
      {
        return severity;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public void SetSeverity(ReaderState e)
      {
        severity = e;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public string GetMessage()
      {
        return (string)message;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public void SetMessage(string e)
      {
        message = e;
      }

      /// <summary>
      /// Title has no setter; only the constructor replaces it.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public string GetTitle()
      {
        return (string)title;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public string GetDetail()
      {
        return (string)detail;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public void SetDetail(string e)
      {
        detail = e;
      }

      /// <summary>
      /// Arguments e, o, r and t go to title, message, severity and detail. Null strings replace
      /// the placeholders, so GetTitle and GetMessage can also return null.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      protected internal ErrorReport(string e, string o, ReaderState r, string t)
      {
        EmitTrace();
        title = e;
        message = o;
        severity = r;
        detail = t;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void EmitTrace()
      {
        Bootstrap.StartupRegistry.Initialize();
      }
    }

    internal partial class IniReader : IDisposable
    {
      /// <summary>
      /// Returned by GetPosition and used as the ParseException sub code.
      /// </summary>
      private int mode;

      /// <summary>
      /// Returned by GetLineNumber and used as the ParseException error code.
      /// </summary>
      private int lineCount;

      /// <summary>
      /// Reported by GetStatus and passed on by the CallGetStatus forwarder.
      /// </summary>
      private ReaderState state;

      private object reader;

      private bool autoFlush;

      /// <summary>
      /// The three builder fields are read only through ToString, so one left null makes its getter
      /// throw NullReferenceException.
      /// </summary>
      private object keyBuilder;

      private object valueBuilder;

      private object nameBuilder;

      private TokenKind currentToken;

      /// <summary>
      /// Gates GetTrailer: while false the trailer reads as null.
      /// </summary>
      private bool endOfInput;

      private bool disposed;

      /// <summary>
      /// Read by IsReadOnly and written by SetReadOnly.
      /// </summary>
      private bool ignoreComments;

      /// <summary>
      /// Returned by IsClosed and set through SetTrimValues.
      /// </summary>
      private bool trimValues;

      /// <summary>
      /// Character sets held as object; separatorChars is supplied through SetSeparators.
      /// </summary>
      private object commentChars;

      private object separatorChars;

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public string GetHeader()
      {
        return keyBuilder.ToString();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public string GetFooter()
      {
        return valueBuilder.ToString();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public ReaderState GetStatus()
      {
        return state;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public string GetTrailer()
      {
        // Before endOfInput is set the trailer is null even if nameBuilder already holds text.
        bool flag = !endOfInput;
        string result;
        if (flag)
        {
          result = null;
        }
        else
        {
          result = nameBuilder.ToString();
        }
        return result;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public int GetPosition()
      {
        return mode;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public int GetLineNumber()
      {
        return lineCount;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public bool IsAutoFlush()
      {
        return autoFlush;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public void SetAutoFlush(bool e)
      {
        autoFlush = e;
      }

      /// <summary>
      /// Returns the current token kind, not any buffered text.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public TokenKind GetBuffer()
      {
        return currentToken;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public bool IsReadOnly()
      {
        return ignoreComments;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public void SetReadOnly(bool e)
      {
        ignoreComments = e;
      }

      /// <summary>
      /// Reports the trimValues flag.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      [SpecialName]
      public bool IsClosed()
      {
        return trimValues;
      }
    }
  }
}
