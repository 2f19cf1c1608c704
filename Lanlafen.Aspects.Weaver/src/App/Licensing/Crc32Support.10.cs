/*
 * Writes and reads a sectioned, configuration-style report and defines the exception type that
 * carries position data for it. WriteTo sends the free-standing comment list `items` to a
 * ConfigTokenizer first, then every section in `result` with its entries. ReadFrom goes the other
 * way: it pulls classified entries from a CsvReader and fills `items` and `result`, and ParseLine
 * builds that reader according to a ReadOptions value. Each small static helper casts its object
 * arguments and forwards exactly one call or property read, and the main methods reach their
 * collaborators only through these helpers. CsvFormatException builds its Line, Column and Message
 * from an optional parser reference.
 */
using System;
using System.Collections;
using System.IO;

namespace App.Licensing
{
    internal sealed partial class Crc32Support
    {
        internal sealed partial class ReportDocument
        {
            /// <summary>
            /// Output order is all top-level comments first, then each section header followed by
            /// its entries in stored order. This matches ReadFrom, which stores comments seen
            /// before any section header in items.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void WriteTo(System.IO.TextWriter writer)
            {
                Crc32Support.ConfigTokenizer tokenizer;
                Crc32Support.ConfigEntry entry;
                Crc32Support.ExportLogger section;
                int sectionIndex;
                int entryIndex;

                tokenizer = new Crc32Support.ConfigTokenizer(writer);
                entry = null;
                section = null;
                // items is enumerated as an ArrayList. The try/finally disposes the enumerator
                // when it implements IDisposable, which is the same cleanup foreach performs.
                System.Collections.IEnumerator enumerator = (System.Collections.IEnumerator)GetListEnumerator(items);
                try
                {
                    while (MoveNextItem(enumerator))
                    {
                        // Each element is cast to string, so items may hold only strings or null;
                        // any other element type throws InvalidCastException here.
                        string comment = (string)GetCurrentItem(enumerator);
                        EmitValue(tokenizer, comment);
                    }
                }
                finally
                {
                    System.IDisposable disposable = enumerator as System.IDisposable;
                    if (disposable != null)
                    {
                        DisposeItem(disposable);
                    }
                }
                // The section count is read again on each pass through GetSectionCount. When
                // result is empty, only the comments are written.
                for (sectionIndex = 0; sectionIndex < GetSectionCount(result); sectionIndex++)
                {
                    section = (Crc32Support.ExportLogger)GetSectionAt(result, sectionIndex);
                    // The section header is written through WriteProperty, using the section's
                    // Name and Value2.
                    EmitKeyValue(tokenizer, GetSectionName(section), GetSectionValue(section));
                    for (entryIndex = 0; entryIndex < GetEntryCount(section); entryIndex++)
                    {
                        entry = (Crc32Support.ConfigEntry)GetEntryAt(section, entryIndex);
                        // Property entries are written as typed settings from Key2, Name and
                        // Label, and Comment entries write only their Label. Entries of any other
                        // kind are skipped without output.
                        switch (GetItemKind(entry))
                        {
                            case Crc32Support.ReaderState.Property:
                                EmitEntry(tokenizer, GetItemKey(entry), GetItemValue(entry), GetItemData(entry));
                                break;
                            case Crc32Support.ReaderState.Comment:
                                EmitValue(tokenizer, GetItemData(entry));
                                break;
                        }
                    }
                }
                // Once the last entry is written, CloseSection calls the tokenizer's CloseWriter;
                // this method makes no further writes after that.
                CloseSection(tokenizer);
            }
            /// <summary>
            /// The path-based StreamWriter constructor creates the file or overwrites an existing
            /// one. The document is written through WriteTo and the StreamWriter is then closed
            /// through CloseWriter.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SaveToFile(string path)
            {
                System.IO.StreamWriter writer = new System.IO.StreamWriter(path);
                WriteTo(writer);
                CloseWriter(writer);
            }
            /// <summary>
            /// Tracks whether a section header has been seen. Before the first header, comments go
            /// to items and properties are dropped; after it, both attach to the most recent
            /// section.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ReadFrom(Crc32Support.CsvReader reader)
            {
                bool inSection;
                Crc32Support.ExportLogger section;
                Crc32Support.ReaderState state;

                // The reader's SetEndOfInput is set to false before the first TryReadEntry call.
                SetReaderFlag(reader, false);
                inSection = false;
                section = null;
                // Each TryReadEntry call moves the reader to its next entry and returns false when
                // the loop should stop. The state, name, value and comment read afterwards all
                // describe that one entry.
                while (HasMoreLines(reader))
                {
                    state = GetReadState(reader);
                    switch (state)
                    {
                        // Comment text comes from the reader's Comment property. It belongs to the
                        // current section once a header has been seen, and to the top-level list
                        // before that.
                        case Crc32Support.ReaderState.Comment:
                            if (inSection)
                            {
                                AddName(section, GetReadToken(reader));
                            }
                            else
                            {
                                AddValue2(items, GetReadToken(reader));
                            }
                            break;
                        // A property line that appears before any section header reaches no branch
                        // and is discarded. Inside a section, SetEntry receives the name, Value3
                        // and the Comment text.
                        case Crc32Support.ReaderState.Property:
                            if (inSection)
                            {
                                AddEntry(section, GetReadName(reader), GetReadValue(reader), GetReadToken(reader));
                            }
                            break;
                        case Crc32Support.ReaderState.Section:
                            inSection = true;
                            // If a section with the same name already exists, AddSection (which
                            // calls RemoveNode) drops it first. For example, headers A, B, A leave
                            // only one A, the later one, holding only the entries read after it.
                            if (FindSection(result, GetReadName(reader)) != null)
                            {
                                AddSection(result, GetReadName(reader));
                            }
                            // The new section is built from the header's Name and Comment text and
                            // becomes the target for the comment and property lines that follow.
                            section = new Crc32Support.ExportLogger((string)GetReadName(reader), (string)GetReadToken(reader));
                            InsertSection(result, section);
                            break;
                    }
                }
                // After the loop ends, SkipLine calls the reader's Close2.
                SkipLine(reader);
            }
            /// <summary>
            /// Creates a CsvReader over the input and configures it per option. Both named options
            /// call SetIsBlank(false); WellFormed also makes ':' the only key-value separator, and
            /// FailOnUnrecognizedLines enables SetSkipWhitespace. Any other option value returns
            /// the reader with its constructor defaults.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private Crc32Support.CsvReader ParseLine(System.IO.TextReader input, Crc32Support.ReadOptions options)
            {
                Crc32Support.CsvReader reader = new Crc32Support.CsvReader(input);
                switch (options)
                {
                    case Crc32Support.ReadOptions.WellFormed:
                        SetEndOfLine(reader, false);
                        SetSeparators(reader, new char[]{':'});
                        break;
                    case Crc32Support.ReadOptions.FailOnUnrecognizedLines:
                        SetEndOfLine(reader, false);
                        SetTrimFlag(reader, true);
                        break;
                }
                return reader;
            }
            /// <summary>
            /// The argument is cast to ArrayList, so passing any other collection type throws
            /// InvalidCastException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetListEnumerator(object list)
            {
                return ((System.Collections.ArrayList)list).GetEnumerator();
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetCurrentItem(object enumerator)
            {
                return ((System.Collections.IEnumerator)enumerator).Current;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void EmitValue(object tokenizer, object text)
            {
                ((Crc32Support.ConfigTokenizer)tokenizer).WriteComment((string)text);
            }
            /// <summary>
            /// Returns false once the enumerator has moved past the last element, which ends
            /// WriteTo's comment loop.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool MoveNextItem(object enumerator)
            {
                return ((System.Collections.IEnumerator)enumerator).MoveNext();
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void DisposeItem(object disposable)
            {
                ((System.IDisposable)disposable).Dispose();
            }
            /// <summary>
            /// Reads a section by position through ParseResult.ItemAt; WriteTo keeps the index
            /// below GetSectionCount.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSectionAt(object sections, int index)
            {
                return ((Crc32Support.ParseResult)sections).ItemAt(index);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSectionName(object section)
            {
                return ((Crc32Support.ExportLogger)section).Name;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSectionValue(object section)
            {
                return ((Crc32Support.ExportLogger)section).Value2;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void EmitKeyValue(object tokenizer, object name, object value)
            {
                ((Crc32Support.ConfigTokenizer)tokenizer).WriteProperty((string)name, (string)value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetEntryAt(object section, int index)
            {
                return ((Crc32Support.ExportLogger)section).GetEntryAt(index);
            }
            /// <summary>
            /// The entry kind uses the ReaderState enum, the same values the reader reports while
            /// parsing, so WriteTo can switch on Property and Comment directly.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static Crc32Support.ReaderState GetItemKind(object entry)
            {
                return ((Crc32Support.ConfigEntry)entry).Kind;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetItemKey(object entry)
            {
                return ((Crc32Support.ConfigEntry)entry).Key2;
            }
            /// <summary>
            /// Returns the entry's Name property, which WriteTo passes as the second argument of
            /// WriteTypedSetting.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetItemValue(object entry)
            {
                return ((Crc32Support.ConfigEntry)entry).Name;
            }
            /// <summary>
            /// Label serves as the comment text for Comment entries and as the third
            /// WriteTypedSetting argument for Property entries.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetItemData(object entry)
            {
                return ((Crc32Support.ConfigEntry)entry).Label;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void EmitEntry(object tokenizer, object key, object name, object label)
            {
                ((Crc32Support.ConfigTokenizer)tokenizer).WriteTypedSetting((string)key, (string)name, (string)label);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetEntryCount(object section)
            {
                return ((Crc32Support.ExportLogger)section).EntryCount;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetSectionCount(object sections)
            {
                return ((Crc32Support.ParseResult)sections).Count;
            }
            /// <summary>
            /// CloseSection closes the tokenizer through its CloseWriter method.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseSection(object tokenizer)
            {
                ((Crc32Support.ConfigTokenizer)tokenizer).CloseWriter();
            }
            /// <summary>
            /// Closes any TextWriter; SaveToFile uses it on its StreamWriter after WriteTo returns.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseWriter(object writer)
            {
                ((System.IO.TextWriter)writer).Close();
            }
            /// <summary>
            /// SetReaderFlag forwards to the reader's SetEndOfInput.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetReaderFlag(object reader, bool value)
            {
                ((Crc32Support.CsvReader)reader).SetEndOfInput(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static Crc32Support.ReaderState GetReadState(object reader)
            {
                return ((Crc32Support.CsvReader)reader).State;
            }
            /// <summary>
            /// Reads the reader's Comment property. ReadFrom uses it for comment lines, for the
            /// third value of a property, and for the section header's second constructor argument.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetReadToken(object reader)
            {
                return ((Crc32Support.CsvReader)reader).Comment;
            }
            /// <summary>
            /// Returns the index that ArrayList.Add assigns to the new element; ReadFrom ignores
            /// it.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int AddValue2(object list, object value)
            {
                return ((System.Collections.ArrayList)list).Add(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddName(object section, object line)
            {
                ((Crc32Support.ExportLogger)section).AddLine((string)line);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetReadName(object reader)
            {
                return ((Crc32Support.CsvReader)reader).Name;
            }
            /// <summary>
            /// Returns null when no section has the given name. ReadFrom treats any non-null result
            /// as a duplicate.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object FindSection(object sections, object name)
            {
                return ((Crc32Support.ParseResult)sections).Find((string)name);
            }
            /// <summary>
            /// AddSection forwards to ParseResult.RemoveNode and is used only to drop an existing
            /// section of the same name.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddSection(object sections, object name)
            {
                ((Crc32Support.ParseResult)sections).RemoveNode((string)name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InsertSection(object sections, object section)
            {
                ((Crc32Support.ParseResult)sections).AddNode((Crc32Support.ExportLogger)section);
            }
            /// <summary>
            /// Reads the reader's Value3 property, which becomes the value passed to SetEntry.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetReadValue(object reader)
            {
                return ((Crc32Support.CsvReader)reader).Value3;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddEntry(object section, object name, object value, object comment)
            {
                ((Crc32Support.ExportLogger)section).SetEntry((string)name, (string)value, (string)comment);
            }
            /// <summary>
            /// HasMoreLines forwards to TryReadEntry, so every call consumes an entry. Calling it
            /// only to test for more input would skip that entry.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool HasMoreLines(object reader)
            {
                return ((Crc32Support.CsvReader)reader).TryReadEntry();
            }
            /// <summary>
            /// SkipLine forwards to the reader's Close2.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SkipLine(object reader)
            {
                ((Crc32Support.CsvReader)reader).Close2();
            }
            /// <summary>
            /// SetEndOfLine forwards to the reader's SetIsBlank; ParseLine passes false for both
            /// named options.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetEndOfLine(object reader, bool value)
            {
                ((Crc32Support.CsvReader)reader).SetIsBlank(value);
            }
            /// <summary>
            /// The separator array is cast to char[] and handed to SetKeyValueSeparator unchanged.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetSeparators(object reader, object separators)
            {
                ((Crc32Support.CsvReader)reader).SetKeyValueSeparator((char[])separators);
            }
            /// <summary>
            /// SetTrimFlag forwards to SetSkipWhitespace; only FailOnUnrecognizedLines passes true.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetTrimFlag(object reader, bool value)
            {
                ((Crc32Support.CsvReader)reader).SetSkipWhitespace(value);
            }
        }
        [System.Serializable]
        internal sealed partial class CsvFormatException : SystemException
        {
            /// <summary>
            /// Line, Column and Message all consult this reference; while it is null they report 0,
            /// 0 and the plain message.
            /// </summary>
            private object parser;
            /// <summary>
            /// Starts as an empty string. The parameterless and single-message constructors replace
            /// it, while the message-and-inner constructor leaves it empty.
            /// </summary>
            private object detail = "";
            /// <summary>
            /// Line returns GetColumn(parser) and Column returns GetLine(parser); each returns 0
            /// when no parser is set.
            /// </summary>
            public int Line
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    if (parser != null)
                    {
                        return GetColumn(parser);
                    }
                    return 0;
                }
            }
            public int Column
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    if (parser != null)
                    {
                        return GetLine(parser);
                    }
                    return 0;
                }
            }
            /// <summary>
            /// With no parser, Message returns GetMessage(this). Otherwise it formats string-table
            /// entry 9102 using the invariant culture with three arguments, in this order:
            /// GetMessage(this), Column, then Line.
            /// </summary>
            public override string Message
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    if (parser == null)
                    {
                        return (string)GetMessage(this);
                    }
                    return (string)FormatMessage(GetInvariantCulture(), StringTable.Lookup.GetString(9102), new object[]{GetMessage(this), (object)Column, (object)Line});
                }
            }
            /// <summary>
            /// Stores string-table entry 9168 in detail and passes no message to the base
            /// constructor.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public CsvFormatException()
            {
                detail = StringTable.Lookup.GetString(9168);
            }
            /// <summary>
            /// The message and inner exception go only to the base class; detail keeps its empty
            /// initial value.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public CsvFormatException(string message, System.Exception innerException)
                : base(message, innerException)
            {
            }
            /// <summary>
            /// The message goes to the base class and is also kept in detail.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public CsvFormatException(string message)
                : base(message)
            {
                detail = message;
            }
        }
    }
}
