/*
 * Character-level helpers for a line-oriented configuration reader, plus a record that stores
 * keyed and numbered entries. Every consumed character goes through ReadChar, which keeps
 * fieldIndex and columnNumber in step; PeekChar looks ahead without moving them. A section header
 * is read up to its closing bracket into the shared nameBuffer. A field line is scanned up to its
 * first separator character. LicenseRecord keeps its entries in a dictionary that can also be read
 * by position: kind 1 for keyed values, kind 2 for unnamed entries numbered by a private counter.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace App.Security
{
	internal sealed partial class AesFileCipher
	{
		internal partial class ConfigReader : IDisposable
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private void ReadSectionName()
			{
				// The kind is reset to 0 before the header is read; the loop below stops when the
				// peeked character is ']' (93) but does not consume it.
				currentKind = (CsvFieldList)0;
				// Consumes the opening character of the header so it is not appended to the name.
				ReadChar();
				int ch = PeekChar();
				while (ch != 93)
				{
					// A line feed or end of stream before ']' means the header is unclosed, so
					// reading fails here instead of running on into the next line.
					if (IsLineEnd(ch))
					{
						throw new BridgeException(this, ResourceLookup.MessageTable.f2ZLu9HUqh(10008));
					}
					((StringBuilder)nameBuffer).Append((char)ReadChar());
					ch = PeekChar();
				}
				// Consumes the ']' and anything after it on the same line, so "[main] x" yields
				// just "main" in the buffer.
				SkipToLineEnd();
				FlushBuffer((StringBuilder)nameBuffer);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private void ReadFieldValue()
			{
				// If no separator appears before the line end, the whole line is consumed and
				// nothing else is done with it.
				int ch = ReadChar();
				while (!IsLineEnd(ch))
				{
					if (IsSeparator(ch))
					{
						// isReading decides whether the text after the separator is discarded or
						// read as a value.
						if (isReading)
						{
							SkipToLineEnd();
						}
						else
						{
							ReadUnquotedValue();
						}
						return;
					}
					ch = ReadChar();
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private void SkipToLineEnd()
			{
				int ch;
				// The do-while always reads at least one character, so when positioned on a line
				// feed it consumes just that line feed.
				do
				{
					ch = ReadChar();
				}
				while (!IsLineEnd(ch));
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private int ReadChar()
			{
				int ch = ((TextReader)reader).Read();
				// A line feed (10) advances fieldIndex and resets columnNumber to 1; any other
				// result, including -1 at end of stream, only advances the column.
				if (ch == 10)
				{
					fieldIndex++;
					columnNumber = 1;
				}
				else
				{
					columnNumber++;
				}
				return ch;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private int PeekChar()
			{
				// Peeking leaves fieldIndex and columnNumber untouched.
				return ((TextReader)reader).Peek();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private bool IsSeparator(int ch)
			{
				return IsCharIn((char[])pairSeparators, ch);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private bool IsTerminator(int ch)
			{
				return IsCharIn((char[])cache, ch);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private bool IsCharIn(char[] charSet, int element)
			{
				// Linear scan; -1 from end of stream never equals a char, so it is never reported
				// as a member.
				for (int i = 0; i < charSet.Length; i++)
				{
					if (element == charSet[i])
					{
						return true;
					}
				}
				return false;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private bool IsWhitespace(int ch)
			{
				// Space, tab, carriage return and line feed.
				return ch == 32 || ch == 9 || ch == 13 || ch == 10;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private void ReadLine2()
			{
				// Skips spaces, tabs and carriage returns but stops before a line feed or end of
				// stream, leaving the line end for the caller.
				while (IsWhitespace(PeekChar()) && !IsLineEnd(PeekChar()))
				{
					ReadChar();
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private bool IsLineEnd(int ch)
			{
				// A carriage return alone is not a line end, so in CRLF text the CR is read as an
				// ordinary character before the LF ends the line.
				return ch == 10 || ch == -1;
			}
		}

		internal sealed partial class LicenseRecord
		{
			/// <summary>
			/// Keyed by entry key and also indexable by position through ValueAt.
			/// </summary>
			private ArrayListDictionary entries = new ArrayListDictionary();
			private string name = "";
			private string description;
			/// <summary>
			/// Numbers unnamed entries; it is only incremented, never reset.
			/// </summary>
			private int nextIndex;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public LicenseRecord(string name, string description)
			{
				this.name = name;
				this.description = description;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public LicenseRecord(string name) : this(name, null)
			{
			}

			public string Name
			{
				get
				{
					return name;
				}
			}

			public string Description
			{
				get
				{
					return description;
				}
			}

			public int Count
			{
				get
				{
					return GetCount(entries);
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public string GetValue(string key)
			{
				string result = null;
				// Returns null when the key is absent.
				if (ContainsKey(key))
				{
					CsvField field = (CsvField)GetEntryByKey(entries, key);
					result = (string)GetEntryValue(field);
				}
				return result;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public CsvField GetEntry(int index)
			{
				return (CsvField)GetEntryAt(entries, index);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public string[] GetAllValues()
			{
				ArrayList list = new ArrayList();
				for (int i = 0; i < GetCount(entries); i++)
				{
					CsvField field = (CsvField)GetEntryAt(entries, i);
					// Only kind-1 entries contribute; kind-2 entries from AddUnnamedEntry are
					// skipped, so the array can be shorter than Count.
					if (GetFields(field) == (CsvFieldList)1)
					{
						AddItem(list, GetValue(field));
					}
				}
				string[] result = new string[GetItemCount(list)];
				CopyItemsTo(list, result, 0);
				return result;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public bool ContainsKey(string key)
			{
				return GetEntryByKey(entries, key) != null;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void SetEntry(string key, string value, string comment)
			{
				CsvField field;
				if (!ContainsKey(key))
				{
					// A new key becomes a kind-1 entry carrying the comment.
					field = new CsvField(key, value, (CsvFieldList)1, comment);
					AddEntry(entries, key, field);
					return;
				}
				// For an existing key the same field is passed to AddField with the value and to
				// RemoveField with the comment; its kind is left unchanged.
				field = (CsvField)GetEntryByKey(entries, key);
				AddField(field, value);
				RemoveField(field, comment);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void AddValue2(string key, string value)
			{
				CsvField field;
				// Same as SetEntry without a comment: new entries get a null comment, and
				// RemoveField is not called for existing ones.
				if (!ContainsKey(key))
				{
					field = new CsvField(key, value, (CsvFieldList)1, null);
					AddEntry(entries, key, field);
					return;
				}
				field = (CsvField)GetEntryByKey(entries, key);
				AddField(field, value);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void AddUnnamedEntry(string comment)
			{
				// The key joins fixed text with the counter, so the first call uses 0 and the
				// second 1.
				string key = (string)ConcatText(ResourceLookup.MessageTable.f2ZLu9HUqh(10060), (object)nextIndex);
				CsvField field = new CsvField(key, null, (CsvFieldList)2, comment);
				AddEntry(entries, key, field);
				// The counter advances only after the entry has been added.
				nextIndex++;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void AddNewEntry()
			{
				AddUnnamedEntry(null);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void RemoveKey(string key)
			{
				// Removing an absent key does nothing.
				if (ContainsKey(key))
				{
					RemoveEntry(entries, key);
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int GetCount(object dictionary)
			{
				return ((ArrayListDictionary)dictionary).Count;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetEntryByKey(object dictionary, object key)
			{
				// ContainsKey relies on this indexer returning null for a missing key.
				return ((ArrayListDictionary)dictionary)[key];
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetEntryValue(object field)
			{
				// An entry's value is its Source.
				return ((CsvField)field).Source;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetEntryAt(object dictionary, int index)
			{
				return ((ArrayListDictionary)dictionary).ValueAt(index);
			}
		}
	}
}
