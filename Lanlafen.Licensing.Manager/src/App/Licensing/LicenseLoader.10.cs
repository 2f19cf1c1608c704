/*
 * Parses a line-oriented text source in which each item is a key line, a line beginning with '[',
 * or a line that opens with a delimiter and whose rest is kept in its own buffer. ReadValue is the
 * single step that parses one item through ParseField; ReadRecord and ReadLine3 repeat it until a
 * wanted item kind appears. Each item first clears the shared buffers, so the text and kind from
 * the previous item stay readable only until the next read. CloseSource or Dispose ends use of the
 * source.
 */
using System;
using System.IO;
using System.Text;
using ResourceStrings;

namespace App.Licensing {
    internal sealed partial class LicenseLoader {
        internal partial class CsvReader : IDisposable {

            public Boolean IsFinished()
            {
                return this.finished;
            }

            public void MarkFinished(Boolean value)
            {
                this.finished = value;
            }

            /// <summary>
            /// Both constructors set the same starting state: position 1/1, no item kind, ';' as
            /// the only delimiter and '=' as the only key separator.
            /// </summary>
            public CsvReader(String path)
            {
                this.lineNumber = 1;
                this.columnIndex = 1;
                this.currentKind = ParameterKind.None;
                this.currentText = new StringBuilder();
                this.valueBuffer = new StringBuilder();
                this.nextText = new StringBuilder();
                this.parseState = ParseOptions.Initial;
                this.finished = true;
                this.delimiters = new Char[] { ';' };
                this.quoteChars = new Char[] { '=' };
                this.sSqwowKERP = new StreamReader(path);
            }

            public CsvReader(TextReader reader)
            {
                this.lineNumber = 1;
                this.columnIndex = 1;
                this.currentKind = ParameterKind.None;
                this.currentText = new StringBuilder();
                this.valueBuffer = new StringBuilder();
                this.nextText = new StringBuilder();
                this.parseState = ParseOptions.Initial;
                this.finished = true;
                this.delimiters = new Char[] { ';' };
                this.quoteChars = new Char[] { '=' };
                this.sSqwowKERP = reader;
            }

            public Boolean ReadValue()
            {
                this.parseState = ParseOptions.Reading;
                return this.ParseField();
            }

            /// <summary>
            /// Skips items until one parses as a Section or the source runs out; the return value
            /// tells the two apart.
            /// </summary>
            public Boolean ReadRecord()
            {
                Boolean result;
                do
                {
                    result = this.ReadValue();
                }
                while (this.currentKind != ParameterKind.Section && result);
                return result;
            }

            /// <summary>
            /// Returns false as soon as a Section is met, so a caller reading keys stops at the
            /// next bracketed part; returns the read result at the first Key; any other item, such
            /// as a delimiter line or a newline, is skipped.
            /// </summary>
            public Boolean ReadLine3()
            {
                Boolean result;
                do
                {
                    result = this.ReadValue();
                    if (this.currentKind == ParameterKind.Section)
                        return false;
                    if (this.currentKind == ParameterKind.Key)
                        return result;
                }
                while (result);
                return result;
            }

            /// <summary>
            /// The buffers and item kind are cleared before the state is marked Closed, so no text
            /// from the last item stays readable.
            /// </summary>
            public void CloseSource()
            {
                this.FlushBuffers();
                this.parseState = ParseOptions.Closed;
                if (this.sSqwowKERP != null)
                    ((TextReader)this.sSqwowKERP).Close();
            }

            public void Dispose()
            {
                this.Dispose(true);
            }

            /// <summary>
            /// Padding is not used: the getter always returns an empty array and the setter ignores
            /// its argument.
            /// </summary>
            public Char[] GetPadding()
            {
                return new Char[0];
            }

            public void SetPadding(Char[] padding)
            {
            }

            /// <summary>
            /// Returns a copy, so changing the result does not change the separators this reader
            /// uses.
            /// </summary>
            public Char[] GetSeparators()
            {
                Char[] separators = (Char[])this.quoteChars;
                Char[] e = new Char[separators.Length];
                Array.Copy(separators, 0, e, 0, separators.Length);
                return e;
            }

            /// <summary>
            /// The given array is stored as is, not copied, so later changes by the caller affect
            /// parsing. An empty array is rejected; a null one fails on the Length check.
            /// </summary>
            public void SetSeparators(Char[] separators)
            {
                if (separators.Length < 1)
                    throw new ArgumentException(StringTable.oKmsK9LhMR(12634));
                this.quoteChars = separators;
            }

            /// <summary>
            /// The disposed flag makes a second call do nothing.
            /// </summary>
            protected virtual void Dispose(Boolean disposing)
            {
                if (this.disposed)
                    return;
                ((TextReader)this.sSqwowKERP).Close();
                this.disposed = true;
                if (disposing)
                    GC.SuppressFinalize(this);
            }

            private void FlushBuffers()
            {
                StringBuilder text = (StringBuilder)this.currentText;
                text.Remove(0, text.Length);
                StringBuilder value = (StringBuilder)this.valueBuffer;
                value.Remove(0, value.Length);
                StringBuilder next = (StringBuilder)this.nextText;
                next.Remove(0, next.Length);
                this.currentKind = ParameterKind.None;
                this.endOfRecord = false;
            }

            /// <summary>
            /// The character is only peeked before the buffers are cleared, so each branch decides
            /// on it without consuming it, except the delimiter and newline branches. A newline is
            /// consumed as an item of kind None. The result of the recursive call after whitespace
            /// is not used, and this call returns true.
            /// </summary>
            private Boolean ParseField()
            {
                Int32 next = this.PeekNextChar();
                this.FlushBuffers();
                if (this.IsDelimiter(next))
                {
                    this.currentKind = ParameterKind.None;
                    this.ReadNextChar();
                    this.ReadUntilSeparator();
                    return true;
                }
                switch (next)
                {
                    case -1:
                        this.parseState = ParseOptions.EndOfStream;
                        return false;
                    case ' ':
                    case '\t':
                    case '\r':
                        this.SkipBlankLines();
                        this.ParseField();
                        return true;
                    case '\n':
                        this.ReadNextChar();
                        return true;
                    case '[':
                        this.ParseParameters();
                        return true;
                    default:
                        this.ParseHeader();
                        return true;
                }
            }

            /// <summary>
            /// The character that ends the record is appended as well; the trim that follows
            /// removes it when it is whitespace.
            /// </summary>
            private void ReadUntilSeparator()
            {
                StringBuilder next = (StringBuilder)this.nextText;
                Int32 c;
                this.SkipBlankLines();
                this.endOfRecord = true;
                do
                {
                    c = this.ReadNextChar();
                    next.Append((Char)c);
                }
                while (!this.IsEndOfRecord(c));
                this.FlushBuilder(next);
            }

            /// <summary>
            /// Trim(null) removes leading and trailing white space.
            /// </summary>
            private void FlushBuilder(StringBuilder builder)
            {
                String text = builder.ToString();
                builder.Remove(0, builder.Length);
                builder.Append(text.Trim(null));
            }

            /// <summary>
            /// Reads the key up to the first separator. For "Name = Value" the key buffer holds
            /// "Name " until the final trim turns it into "Name". A record that ends before any
            /// separator throws, and the message names the first separator.
            /// </summary>
            private void ParseHeader()
            {
                StringBuilder text = (StringBuilder)this.currentText;
                this.currentKind = ParameterKind.Key;
                Int32 c = this.PeekNextChar();
                while (!this.IsQuoteChar(c))
                {
                    if (this.IsEndOfRecord(c))
                        throw new CsvFormatException(this, String.Concat(StringTable.oKmsK9LhMR(12706), ((Char[])this.quoteChars)[0]));
                    text.Append((Char)this.ReadNextChar());
                    c = this.PeekNextChar();
                }
                // Consumes the separator itself, so the value parsing that follows starts after
                // it.
                this.ReadNextChar();
                this.ParseRecord();
                this.ParseFields();
                this.FlushBuilder(text);
            }
        }
    }
}
