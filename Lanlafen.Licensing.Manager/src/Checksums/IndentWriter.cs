/*
 * Writes a sectioned key/value text format to a TextWriter, emitting one line for each public
 * write call. Each line is the current indent prefix, then the content, then the string held in
 * buffer. A small state machine in readerState orders the calls: attributes are accepted only once
 * BeginSection or BeginSectionWithComment has set the state to Section, while separator-prefixed
 * lines and blank lines may come at any time before closing. Separator starts value and comment
 * text, KeyValueSeparator goes between key and value, and QuoteValues decides whether values are
 * wrapped in double quotes. Disposal closes the writer and, when it is a StreamWriter, its base
 * stream.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using StringLookup;

namespace Checksums
{
    internal sealed partial class AesCodec
    {
        internal partial class IndentWriter : IDisposable
        {
            /// <summary>
            /// Rebuilds the prefix from scratch rather than adding to it: setting 4 clears buffer2
            /// and appends four spaces, so every later line starts with four spaces, and setting 0
            /// leaves it empty. A negative value throws before any state changes.
            /// </summary>
            public int Indent
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    if (value < 0)
                    {
                        throw new ArgumentException(LiteralTable.GetString(11442));
                    }
                    indentLevel = value;
                    RemoveChars(buffer2, 0, GetLength(buffer2));
                    for (int i = 0; i < value; i++)
                    {
                        AppendChar(buffer2, ' ');
                    }
                }
            }

            /// <summary>
            /// Backed by the isOpen field; when true, FormatValue wraps each attribute value in
            /// double quotes before stripping.
            /// </summary>
            public bool QuoteValues {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return isOpen;
                }
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    isOpen = value;
                }
            }

            /// <summary>
            /// Read-only view of the state machine; only the write methods and Close2 change it.
            /// </summary>
            public ReaderState State {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return readerState;
                }
            }

            /// <summary>
            /// Backed by previousChar, ';' by default; it leads every non-null WriteValue line and
            /// every trailing comment built by BuildPrefix.
            /// </summary>
            public char Separator
            {
                get
                {
                    return previousChar;
                }
                set
                {
                    previousChar = value;
                }
            }

            /// <summary>
            /// Backed by currentChar, '=' by default; it sits between key and value in both
            /// attribute writers.
            /// </summary>
            public char KeyValueSeparator
            {
                get
                {
                    return currentChar;
                }
                set
                {
                    currentChar = value;
                }
            }

            /// <summary>
            /// Null unless the writer given to the constructor was a StreamWriter.
            /// </summary>
            public Stream UnderlyingStream {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return (Stream)baseStream;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public IndentWriter(TextWriter writer)
            {
                previousChar = ';';
                currentChar = '=';
                // WriteLine appends buffer after every line. buffer2 holds the indent prefix and
                // starts empty, so lines are unindented until Indent is set.
                buffer = LiteralTable.GetString(11500);
                buffer2 = new StringBuilder();
                source = writer;
                // Only a StreamWriter exposes a base stream here; for any other TextWriter,
                // baseStream stays null and Dispose skips closing it.
                StreamWriter streamWriter = writer as StreamWriter;
                if (streamWriter != null)
                {
                    baseStream = GetBaseStream(streamWriter);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Close2()
            {
                CloseWriter(source);
                // After this, every write method fails in ThrowIfClosed; Flush2 and ToString do
                // not check the state.
                readerState = ReaderState.Closed;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Flush2()
            {
                FlushWriter(source);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override string ToString()
            {
                // Delegates to the wrapped writer, so for a StringWriter it returns the text
                // written so far.
                return source.ToString();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void BeginSection(string name)
            {
                ThrowIfClosed();
                // Entering Section is what unlocks WriteAttribute and WriteQualifiedAttribute;
                // beginning a further section simply stays in Section.
                readerState = ReaderState.Section;
                WriteLine((string)ConcatStrings3(LiteralTable.GetString(11508), name, LiteralTable.GetString(11514)));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void BeginSectionWithComment(string name, string comment)
            {
                ThrowIfClosed();
                readerState = ReaderState.Section;
                // A null comment makes BuildPrefix return an empty string, so the line is then
                // just the name between its two literals.
                WriteLine((string)ConcatStrings4(LiteralTable.GetString(11520), name, LiteralTable.GetString(11526), BuildPrefix(comment)));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void WriteAttribute(string key, string value)
            {
                // Throws unless a section has begun. The value goes through FormatValue, while the
                // key is written as given, with no quoting or stripping. ConcatObjectArray is used
                // because currentChar is a char and needs object concatenation.
                EnsureWritable();
                WriteLine((string)ConcatObjectArray(new object[5]
                {
                    key,
                    LiteralTable.GetString(11532),
                    currentChar,
                    LiteralTable.GetString(11538),
                    FormatValue(value)
                }));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void WriteQualifiedAttribute(string key, string value, string comment)
            {
                EnsureWritable();
                // Same layout as WriteAttribute with the BuildPrefix comment appended; a null
                // comment appends nothing.
                WriteLine((string)ConcatObjectArray(new object[6]
                {
                    key,
                    LiteralTable.GetString(11544),
                    currentChar,
                    LiteralTable.GetString(11550),
                    FormatValue(value),
                    BuildPrefix(comment)
                }));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void EndLine()
            {
                ThrowIfClosed();
                // Only Start moves to Comment; in Section the state is left alone, so a blank line
                // does not end the current section.
                if (readerState == ReaderState.Start)
                {
                    readerState = ReaderState.Comment;
                }
                WriteLine("");
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void WriteValue(string text)
            {
                ThrowIfClosed();
                if (readerState == ReaderState.Start)
                {
                    readerState = ReaderState.Comment;
                }
                // A null text writes a blank line instead of a lone separator.
                if (text != null)
                {
                    WriteLine((string)ConcatObjects3(previousChar, LiteralTable.GetString(11556), text));
                }
                else
                {
                    WriteLine("");
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Dispose()
            {
                // Routes through DisposeWriter to the virtual overload with disposing true, so a
                // derived class that overrides Dispose(bool) is reached.
                DisposeWriter(this, true);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected virtual void Dispose(bool disposing)
            {
                // The disposed flag makes repeated calls no-ops, so this path closes the writer
                // and stream at most once.
                if (disposed)
                {
                    return;
                }
                CloseWriter(source);
                if (baseStream != null)
                {
                    CloseStream(baseStream);
                }
                disposed = true;
                if (disposing)
                {
                    // Finalization is suppressed only on the explicit path; Dispose(false) closes
                    // resources without suppressing it.
                    SuppressFinalizer(this);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private string FormatValue(string value)
            {
                // Quotes are added before stripping, so a value "a" becomes "\"a\"", with every
                // occurrence of table string 11724 removed. A null value becomes an empty quoted
                // pair, since string.Concat treats null as empty.
                if (isOpen)
                {
                    return StripNewlines((string)ConcatObjects3('"', value, '"'));
                }
                return StripNewlines(value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void EnsureWritable()
            {
                ThrowIfClosed();
                // Start and Comment both mean no section has begun, so attributes written before
                // BeginSection throw here.
                switch (readerState)
                {
                    case ReaderState.Start:
                    case ReaderState.Comment:
                        throw new InvalidOperationException(LiteralTable.GetString(11562));
                    case ReaderState.Closed:
                        throw new InvalidOperationException(LiteralTable.GetString(11624));
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void ThrowIfClosed()
            {
                if (readerState == ReaderState.Closed)
                {
                    throw new InvalidOperationException(LiteralTable.GetString(11668));
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private string BuildPrefix(string comment)
            {
                // Null means no trailing comment; an empty string still produces the separator and
                // both literals.
                if (comment == null)
                {
                    return "";
                }
                object[] parts = new object[4]
                {
                    LiteralTable.GetString(11712),
                    previousChar,
                    LiteralTable.GetString(11718),
                    comment
                };
                return (string)ConcatObjectArray(parts);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void WriteRaw(string text)
            {
                // The indent prefix is read on every write, so changing Indent affects only lines
                // written afterwards.
                WriteToWriter(source, ConcatStrings2(buffer2.ToString(), text));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void WriteLine(string text)
            {
                // Every output line ends with the buffer string, so callers never append it
                // themselves.
                WriteRaw((string)ConcatStrings2(text, buffer));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private string StripNewlines(string text)
            {
                return (string)ReplaceText(text, LiteralTable.GetString(11724), "");
            }

            /// <summary>
            /// Takes its argument as object and casts it to StringBuilder; the helpers below follow
            /// the same cast-and-forward pattern, so passing the wrong type fails with
            /// InvalidCastException at the cast.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetLength(object builder)
            {
                return ((StringBuilder)builder).Length;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object RemoveChars(object builder, int startIndex, int length)
            {
                return ((StringBuilder)builder).Remove(startIndex, length);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object AppendChar(object builder, char value)
            {
                return ((StringBuilder)builder).Append(value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetBaseStream(object writer)
            {
                return ((StreamWriter)writer).BaseStream;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void CloseWriter(object writer)
            {
                ((TextWriter)writer).Close();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void FlushWriter(object writer)
            {
                ((TextWriter)writer).Flush();
            }

            /// <summary>
            /// Casts each argument to string, so it accepts only strings; ConcatObjects3 and
            /// ConcatObjectArray take any objects and convert them, which is why char separators go
            /// through those.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatStrings3(object first, object second, object third)
            {
                return string.Concat((string)first, (string)second, (string)third);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatStrings4(object first, object second, object third, object fourth)
            {
                return string.Concat((string)first, (string)second, (string)third, (string)fourth);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatObjectArray(object values)
            {
                // The argument must be an object[]; string.Concat converts each element with
                // ToString, with null elements contributing nothing.
                return string.Concat((object[])values);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatObjects3(object first, object second, object third)
            {
                return string.Concat(first, second, third);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void DisposeWriter(object writer, bool disposing)
            {
                ((IndentWriter)writer).Dispose(disposing);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void CloseStream(object stream)
            {
                ((Stream)stream).Close();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void SuppressFinalizer(object target)
            {
                // Tells the runtime not to run a finalizer for this object, since its resources
                // are already closed.
                GC.SuppressFinalize(target);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatStrings2(object first, object second)
            {
                return string.Concat((string)first, (string)second);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void WriteToWriter(object writer, object text)
            {
                ((TextWriter)writer).Write((string)text);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ReplaceText(object text, object oldValue, object newValue)
            {
                // Replaces every occurrence of oldValue; with newValue empty, as StripNewlines
                // passes it, the occurrences are simply removed.
                return ((string)text).Replace((string)oldValue, (string)newValue);
            }
        }
    }
}
