/*
 * Splits text read from a TextReader into line-based records. A line whose first character is in
 * whitespaceChars is read whole into uIax0ilcyH, a line starting with '[' collects text up to ']',
 * and any other line collects a name up to a delimiter, then a value. TryReadRecord peeks one
 * character, calls ClearBuffers, then hands off to one reader method, which fills fieldBuffer,
 * recordBuffer or uIax0ilcyH and passes them to FlushBuffer. Every read goes through ReadChar, so
 * charPosition and lineNumber move with the stream. Lines that don't fit these shapes raise
 * CsvFormatException.
 */
using System;
using System.IO;
using System.Text;

namespace App.Licensing
{
  internal sealed partial class Crc32Support
  {
    internal partial class CsvReader : IDisposable
    {
      /// <summary>
      /// Runs at the start of each record, so text and the quoted flag from the previous line don't
      /// carry into the next one.
      /// </summary>
      private void ClearBuffers()
      {
        RemoveChars(fieldBuffer, 0, GetBufferLength(fieldBuffer));
        RemoveChars(recordBuffer, 0, GetBufferLength(recordBuffer));
        RemoveChars(uIax0ilcyH, 0, GetBufferLength(uIax0ilcyH));
        readerState = ReaderState.Comment;
        fieldQuoted = false;
      }

      private bool TryReadRecord()
      {
        int next = PeekChar();
        ClearBuffers();
        // This check runs before the switch, so a character in whitespaceChars wins even if it is
        // also a space or tab.
        if (IsWhitespace(next))
        {
          readerState = ReaderState.Comment;
          ReadChar();
          ReadQuotedField();
          return true;
        }

        switch (next)
        {
          case -1:
            lexerState = LexerState.EndOfStream;
            return false;
          case '\t':
          case '\r':
          case ' ':
            // Leading space, tab or CR is dropped and the record is read again from the first
            // other character. The nested result is not returned.
            SkipBlanks();
            TryReadRecord();
            return true;
          case '\n':
            ReadChar();
            return true;
          case '[':
            ReadBracketedField();
            return true;
          default:
            ReadField();
            return true;
        }
      }

      private void ReadQuotedField()
      {
        int next;
        SkipBlanks();
        fieldQuoted = true;
        do
        {
          next = ReadChar();
          AppendChar(uIax0ilcyH, (char)next);
        }
        while (!IsEndOfLine(next));

        FlushBuffer((StringBuilder)uIax0ilcyH);
      }

      /// <summary>
      /// Takes the text before emptying the buffer, so d8QLFv3ukXTT7AomWtt gets an empty buffer
      /// together with the value UtEW9b3tmULq3EYUB0U derives from that text.
      /// </summary>
      private void FlushBuffer(StringBuilder buffer)
      {
        string text = buffer.ToString();
        RemoveChars(buffer, 0, GetBufferLength(buffer));
        d8QLFv3ukXTT7AomWtt(buffer, UtEW9b3tmULq3EYUB0U(text, null));
      }

      private void ReadField()
      {
        readerState = ReaderState.KeyValue;
        int next = PeekChar();
        // Reaching a newline or end of stream before any delimiter fails. The error message
        // includes only the first delimiter character.
        while (!IsDelimiter(next))
        {
          if (IsEndOfLine(next))
          {
            throw new CsvFormatException(this, (string)khlRu13VXmEPvBflCSX(StringTable.Messages.gx1Jhg4vKT(9338), ((char[])delimiterChars)[0]));
          }

          AppendChar(fieldBuffer, (char)ReadChar());
          next = PeekChar();
        }

        ReadChar();
        // The value is read and flushed before the name in fieldBuffer is flushed.
        ReadQuotedValue();
        SkipTrailingSpace();
        FlushBuffer((StringBuilder)fieldBuffer);
      }

      private void ReadQuotedValue()
      {
        bool quoted = false;
        int count = 0;
        SkipBlanks();
        while (true)
        {
          int next = PeekChar();
          if (!IsLineBreak(next))
          {
            // Counts characters that are not space, tab, CR or LF. For the line  "abc" the opening
            // quote gives count 1, so it opens a quoted value instead of ending the loop.
            count++;
          }

          if (next == '"')
          {
            ReadChar();
            // A second quote, or any quote after the first counted character, is consumed and ends
            // the value.
            if (quoted || count != 1)
            {
              break;
            }

            quoted = true;
            continue;
          }

          if (quoted && IsEndOfLine(next))
          {
            throw new CsvFormatException(this, StringTable.Messages.gx1Jhg4vKT(9410));
          }

          // A backslash followed only by spaces or tabs and then a newline joins the next line and
          // drops the collected text. For "a\ x" the text "\ " is kept and passed on with
          // recordBuffer instead.
          if (recordComplete && next == '\\')
          {
            StringBuilder escaped = new StringBuilder();
            AppendChar(escaped, (char)ReadChar());
            bool continued = false;
            while (true)
            {
              int peeked = PeekChar();
              if (peeked == '\n')
              {
                ReadChar();
                continued = true;
                break;
              }

              if (!IsLineBreak(peeked))
              {
                break;
              }

              if (peeked == '\r')
              {
                ReadChar();
              }
              else
              {
                AppendChar(escaped, (char)ReadChar());
              }
            }

            if (continued)
            {
              continue;
            }

            d8QLFv3ukXTT7AomWtt(recordBuffer, escaped.ToString());
            continue;
          }

          // When skipEmptyLines is set, a whitespaceChars character cuts the value off at that
          // point.
          if (skipEmptyLines && IsWhitespace(next))
          {
            break;
          }

          if (IsEndOfLine(next))
          {
            break;
          }

          AppendChar(recordBuffer, (char)ReadChar());
        }

        // Only an unquoted value is flushed here.
        if (!quoted)
        {
          FlushBuffer((StringBuilder)recordBuffer);
        }
      }

      private void ReadBracketedField()
      {
        readerState = ReaderState.Section;
        ReadChar();
        int next = PeekChar();
        while (next != ']')
        {
          if (IsEndOfLine(next))
          {
            throw new CsvFormatException(this, StringTable.Messages.gx1Jhg4vKT(9466));
          }

          AppendChar(fieldBuffer, (char)ReadChar());
          next = PeekChar();
        }

        // Consumes the ']' and everything up to and including the newline.
        SkipWhitespace();
        FlushBuffer((StringBuilder)fieldBuffer);
      }

      /// <summary>
      /// Consumes the rest of the line. The first whitespaceChars character found either discards
      /// the remainder or, without trimValues, reads it into uIax0ilcyH.
      /// </summary>
      private void SkipTrailingSpace()
      {
        int next = ReadChar();
        while (!IsEndOfLine(next))
        {
          if (IsWhitespace(next))
          {
            if (trimValues)
            {
              SkipWhitespace();
            }
            else
            {
              ReadQuotedField();
            }

            return;
          }

          next = ReadChar();
        }
      }

      private void SkipWhitespace()
      {
        int next;
        do
        {
          next = ReadChar();
        }
        while (!IsEndOfLine(next));
      }

      /// <summary>
      /// A '\n' increments charPosition and resets lineNumber to 1. Any other value, including -1,
      /// increments lineNumber.
      /// </summary>
      private int ReadChar()
      {
        int next = uqtDac39pcukZeJFBvq(reader);
        if (next == '\n')
        {
          charPosition++;
          lineNumber = 1;
        }
        else
        {
          lineNumber++;
        }

        return next;
      }

      private int PeekChar()
      {
        return SAvIx33m34AFHWqvf1S(reader);
      }

      private bool IsWhitespace(int value)
      {
        return ContainsChar((char[])whitespaceChars, value);
      }

      private bool IsDelimiter(int value)
      {
        return ContainsChar((char[])delimiterChars, value);
      }

      /// <summary>
      /// Linear scan. An empty array gives false, and -1 never matches a char.
      /// </summary>
      private bool ContainsChar(char[] chars, int value)
      {
        for (int i = 0; i < chars.Length; i++)
        {
          if (value == chars[i])
          {
            return true;
          }
        }

        return false;
      }

      /// <summary>
      /// Despite the name, this covers space and tab as well as CR and LF.
      /// </summary>
      private bool IsLineBreak(int value)
      {
        return value == ' ' || value == '\t' || value == '\r' || value == '\n';
      }

      private void SkipBlanks()
      {
        // Stops at LF or end of stream, so the line end is left for the caller to see.
        while (IsLineBreak(PeekChar()) && !IsEndOfLine(PeekChar()))
        {
          ReadChar();
        }
      }

      private bool IsEndOfLine(int value)
      {
        // 10 is '\n'. -1 is what the reader returns at end of stream.
        return value == 10 || value == -1;
      }

      /// <summary>
      /// These helpers cast their object argument to the expected type and forward the call, so a
      /// wrong type throws InvalidCastException.
      /// </summary>
      internal static void CloseReader(object textReader)
      {
        ((TextReader)textReader).Close();
      }

      internal static void DisposeReader(object instance, bool disposing)
      {
        ((CsvReader)instance).Dispose(disposing);
      }

      internal static void CopyArray(object source, int sourceIndex, object destination, int destinationIndex, int length)
      {
        Array.Copy((Array)source, sourceIndex, (Array)destination, destinationIndex, length);
      }

      internal static void SuppressFinalizer(object instance)
      {
        GC.SuppressFinalize(instance);
      }

      internal static int GetBufferLength(object buffer)
      {
        return ((StringBuilder)buffer).Length;
      }

      internal static object RemoveChars(object buffer, int startIndex, int length)
      {
        return ((StringBuilder)buffer).Remove(startIndex, length);
      }

      internal static object AppendChar(object buffer, char value)
      {
        return ((StringBuilder)buffer).Append(value);
      }
    }
  }
}
