/*
 * Reads INI-style text one item per call from a reader opened on a path or passed in. ReadValue
 * looks at the next character and sends control to comment, section, blank-line or key handling.
 * The key path reads the key up to a separator and then the value. The three builders and the
 * state in aarut3GNht describe the last item read, and FlushBuffers clears them before each new
 * item. ReadKeyValuePair and ReadNext call ReadValue in a loop, and CloseReader or Dispose close
 * the reader.
 */
using System;
using System.IO;
using System.Text;
namespace App.Cryptography.Rsa
{
	internal sealed partial class CipherHelper
	{
		internal partial class IniReader : IDisposable
		{
			/// <summary>
			/// The trimValues flag decides whether a comment character ends a value in
			/// ReadEscapedText.
			/// </summary>
			[System.Runtime.CompilerServices.SpecialName]
			public void SetTrimValues(bool value)
			{
				trimValues = value;
			}
			/// <summary>
			/// Both constructors set the same defaults: ';' starts a comment, '=' separates key and
			/// value, trimValues is on and lineCount starts at 1.
			/// </summary>
			public IniReader(string path)
			{
				reader = new StreamReader(path);
				aarut3GNht = ReaderState.Empty;
				lineCount = 1;
				currentToken = TokenKind.Initial;
				trimValues = true;
				commentChars = new char[]
				{
				';'
				};
				valueBuilder = new StringBuilder();
				keyBuilder = new StringBuilder();
				nameBuilder = new StringBuilder();
				separatorChars = new char[]
				{
				'='
				};
				mode = 1;
			}
			public IniReader(TextReader textReader)
			{
				reader = textReader;
				aarut3GNht = ReaderState.Empty;
				lineCount = 1;
				currentToken = TokenKind.Initial;
				trimValues = true;
				commentChars = new char[]
				{
				';'
				};
				valueBuilder = new StringBuilder();
				keyBuilder = new StringBuilder();
				nameBuilder = new StringBuilder();
				separatorChars = new char[]
				{
				'='
				};
				mode = 1;
			}
			/// <summary>
			/// Once the token is EndOfFile or Closed, this returns false and reads nothing.
			/// </summary>
			public bool ReadValue()
			{
				bool result = false;
				if (currentToken != TokenKind.EndOfFile && currentToken != TokenKind.Closed)
				{
					currentToken = TokenKind.Interactive;
					result = ReadQuotedText();
				}
				return result;
			}
			/// <summary>
			/// Calls ReadValue repeatedly, passing over blank lines, comments and keys, and stops
			/// on a section header or at end of input.
			/// </summary>
			public bool ReadKeyValuePair()
			{
				bool result = false;
				while (true)
				{
					result = ReadValue();
					if (aarut3GNht == ReaderState.Section || !result)
					{
						break;
					}
				}
				return result;
			}
			/// <summary>
			/// Returns true only on a key line, and false when it reaches a section header. For
			/// example, with "a=1" followed by "[s]", the first call returns true and the second
			/// returns false.
			/// </summary>
			public bool ReadNext()
			{
				bool result = false;
				while (true)
				{
					result = ReadValue();
					if (aarut3GNht == ReaderState.Section)
					{
						result = false;
						break;
					}
					if (aarut3GNht == ReaderState.Key || !result)
					{
						break;
					}
				}
				return result;
			}
			/// <summary>
			/// Setting the token to Closed makes any later ReadValue return false.
			/// </summary>
			public void CloseReader()
			{
				FlushBuffers();
				currentToken = TokenKind.Closed;
				if (reader != null)
				{
					reader.Close();
				}
			}
			public void Dispose()
			{
				Dispose(true);
			}
			public char[] GetCommentChars()
			{
				return new char[0];
			}
			public void SetCommentChars(char[] chars)
			{
			}
			/// <summary>
			/// Returns a copy, so callers cannot change the stored separators.
			/// </summary>
			public char[] GetSeparators()
			{
				char[] array = new char[separatorChars.Length];
				Array.Copy(separatorChars, 0, array, 0, separatorChars.Length);
				return array;
			}
			/// <summary>
			/// An empty array is rejected because ReadKeyName puts separatorChars[0] in its error
			/// message. The array is stored as given.
			/// </summary>
			public void SetSeparators(char[] chars)
			{
				if (chars.Length < 1)
				{
					throw new ArgumentException(StringTables.Strings.Get(9226));
				}
				separatorChars = chars;
			}
			/// <summary>
			/// The disposed flag makes sure the reader is closed only once.
			/// </summary>
			protected virtual void Dispose(bool disposing)
			{
				if (!disposed)
				{
					reader.Close();
					disposed = true;
					if (disposing)
					{
						GC.SuppressFinalize(this);
					}
				}
			}
			private void FlushBuffers()
			{
				keyBuilder.Remove(0, keyBuilder.Length);
				valueBuilder.Remove(0, valueBuilder.Length);
				nameBuilder.Remove(0, nameBuilder.Length);
				aarut3GNht = ReaderState.Empty;
				endOfInput = false;
			}
			/// <summary>
			/// The character is only peeked here, so the handler that gets control reads it itself.
			/// </summary>
			private bool ReadQuotedText()
			{
				bool result = true;
				int ch = PeekChar();
				FlushBuffers();
				if (IsCommentChar(ch))
				{
					aarut3GNht = ReaderState.Empty;
					ReadChar();
					ReadUnquotedValue();
					return result;
				}
				switch (ch)
				{
				case ' ':
				case '\t':
				case '\r':
					// Skips the whitespace, then handles whatever follows as a fresh item.
					SkipWhitespace();
					ReadQuotedText();
					break;
				case '\n':
					ReadChar();
					break;
				case '[':
					ReadSection();
					break;
				case -1:
					currentToken = TokenKind.EndOfFile;
					result = false;
					break;
				default:
					ReadKeyName();
					break;
				}
				return result;
			}
			/// <summary>
			/// Adds characters up to and including the end-of-line character to nameBuilder, then
			/// trims them.
			/// </summary>
			private void ReadUnquotedValue()
			{
				int ch = -1;
				SkipWhitespace();
				endOfInput = true;
				do
				{
					ch = ReadChar();
					nameBuilder.Append((char)ch);
				}
				while (!IsEndOfLine(ch));
				ExtractText(nameBuilder);
			}
			/// <summary>
			/// Replaces the builder's contents with a trimmed copy, so " key " becomes "key".
			/// </summary>
			private void ExtractText(StringBuilder builder)
			{
				string text = builder.ToString();
				builder.Remove(0, builder.Length);
				builder.Append(text.Trim());
			}
			private void ReadKeyName()
			{
				int ch = -1;
				aarut3GNht = ReaderState.Key;
				while (true)
				{
					ch = PeekChar();
					if (IsSeparator(ch))
					{
						ReadChar();
						ReadEscapedText();
						break;
					}
					if (IsEndOfLine(ch))
					{
						// A line that ends before any separator is a parse error.
						throw new ParseException(this, string.Format(StringTables.Strings.Get(9298), separatorChars[0]));
					}
					keyBuilder.Append((char)ReadChar());
				}
				ReadTrailingComment();
				// The key is trimmed only after the value is read, so "a = b" gives the key "a".
				ExtractText(keyBuilder);
			}
			private void ReadEscapedText()
			{
				int ch = -1;
				bool quoted = false;
				int count = 0;
				SkipWhitespace();
				while (true)
				{
					ch = PeekChar();
					if (!IsWhitespace(ch))
					{
						// count makes a quote open a value only when it is the first non-blank
						// character, so a later quote ends the value.
						count++;
					}
					if (ch == '"')
					{
						ReadChar();
						if (!quoted && count == 1)
						{
							quoted = true;
							continue;
						}
						break;
					}
					if (quoted && IsEndOfLine(ch))
					{
						throw new ParseException(this, StringTables.Strings.Get(9370));
					}
					// A backslash followed only by whitespace and then '\n' continues the value on
					// the next line. Any other backslash is kept along with the whitespace after
					// it, without the '\r'.
					if (ignoreComments && ch == '\\')
					{
						StringBuilder buffer = new StringBuilder();
						buffer.Append((char)ReadChar());
						while (PeekChar() != '\n' && IsWhitespace(PeekChar()))
						{
							if (PeekChar() == '\r')
							{
								ReadChar();
							}
							else
							{
								buffer.Append((char)ReadChar());
							}
						}
						if (PeekChar() == '\n')
						{
							ReadChar();
							continue;
						}
						valueBuilder.Append(buffer.ToString());
						continue;
					}
					if (trimValues && IsCommentChar(ch))
					{
						break;
					}
					if (IsEndOfLine(ch))
					{
						break;
					}
					valueBuilder.Append((char)ReadChar());
				}
				// Quoted values keep their inner spaces, so "\" x \"" gives " x ".
				if (!quoted)
				{
					ExtractText(valueBuilder);
				}
			}
		}
	}
}
