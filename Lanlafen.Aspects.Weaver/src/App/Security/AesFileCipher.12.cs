/*
 * Holds two helpers nested in AesFileCipher: a writer with a state check and line-building
 * routines, and a dictionary that keeps insertion order. The writer's private methods build lines
 * from resource strings, the delimiter field and caller text. They send the buffer contents plus
 * that text to the output writer through small static wrappers that cast their object arguments to
 * StringBuilder, StreamWriter, TextWriter or Stream. The dictionary pairs a Hashtable for key
 * lookup with an ArrayList of DictionaryEntry items for position order, and each mutator updates
 * both. Key lookups go to the hash table, while positional access, the key and value lists and
 * enumeration walk the list.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace App.Security
{
	internal sealed partial class AesFileCipher
	{
		internal partial class CsvWriter : IDisposable
		{
			/// <summary>
			/// Returns normally only when state is Finished. Initial and Started throw because the
			/// writer has not yet reached its finished state, and Closed is rejected by
			/// EnsureNotClosed before the switch runs.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private void Finish()
			{
				EnsureNotClosed();
				switch (state)
				{
					case WriteState.Initial:
					case WriteState.Started:
						throw new InvalidOperationException(StringTable.ResourceStrings.GetString(10254));

					case WriteState.Closed:
						throw new InvalidOperationException(StringTable.ResourceStrings.GetString(10316));

					case WriteState.Finished:
						return;
				}
			}

			/// <summary>
			/// Shared guard so that operations on a closed writer fail with
			/// InvalidOperationException instead of writing to a released output.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private void EnsureNotClosed()
			{
				if (state == WriteState.Closed)
					throw new InvalidOperationException(StringTable.ResourceStrings.GetString(10360));
			}

			/// <summary>
			/// Joins four pieces in order: a resource string, the delimiter field, a second
			/// resource string, then the caller's text.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private string BuildLine(string text)
			{
				// A null text gives an empty line instead of a line holding only the prefix and
				// delimiter.
				if (text == null)
					return "";
				// string.Concat(object[]) renders each element with ToString and treats null
				// elements as empty, so a null delimiter adds nothing.
				object[] parts = new object[4];
				parts[0] = StringTable.ResourceStrings.GetString(10404);
				parts[1] = delimiter;
				parts[2] = StringTable.ResourceStrings.GetString(10410);
				parts[3] = text;
				return (string)ConcatAll(parts);
			}

			/// <summary>
			/// Writes the current buffer contents followed by text as one string. The buffer is
			/// read here but not cleared, so the same prefix goes out again on each call until
			/// other code resets it.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private void WriteWithPrefix(string text)
			{
				WriteText(output, ConcatTwo(buffer.ToString(), text));
			}

			/// <summary>
			/// Adds newLineText after the text before it goes through WriteWithPrefix, so one call
			/// produces buffer + text + newline.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private void WriteWithSuffix(string text)
			{
				WriteWithPrefix((string)ConcatTwo(text, newLineText));
			}

			/// <summary>
			/// Removes every occurrence of one resource string from text. string.Replace with an
			/// empty new value deletes all matches, and text must not be null or the call throws.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private string RemoveToken(string text)
			{
				return (string)ReplaceText(text, StringTable.ResourceStrings.GetString(10416), "");
			}

			/// <summary>
			/// These static wrappers take object and cast inside. An argument of the wrong type
			/// throws InvalidCastException at the cast rather than at the caller.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int GetBuilderLength(object builder)
			{
				return ((StringBuilder)builder).Length;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object RemoveFromBuilder(object builder, int startIndex, int length)
			{
				return ((StringBuilder)builder).Remove(startIndex, length);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object AppendChar(object builder, char value)
			{
				return ((StringBuilder)builder).Append(value);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void ResetSharedState()
			{
				Bootstrap.Initializer.WarmUp();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetBaseStream(object writer)
			{
				return ((StreamWriter)writer).BaseStream;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void CloseWriter(object writer)
			{
				((TextWriter)writer).Close();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void FlushWriter(object writer)
			{
				((TextWriter)writer).Flush();
			}

			/// <summary>
			/// The string overloads of Concat treat null arguments as empty, so ConcatThree(null,
			/// "a", "b") gives "ab"; a non-string argument fails the cast.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ConcatThree(object first, object second, object third)
			{
				return (object)((string)(object)string.Concat((string)(first), (string)(second), (string)(third)));
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ConcatFour(object first, object second, object third, object fourth)
			{
				return (object)((string)(object)string.Concat((string)(first), (string)(second), (string)(third), (string)(fourth)));
			}

			/// <summary>
			/// parts must be an object[]; each element is converted with ToString, unlike
			/// ConcatTwo, ConcatThree and ConcatFour, which require strings.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ConcatAll(object parts)
			{
				return (object)((string)(object)string.Concat((object[])(parts)));
			}

			/// <summary>
			/// Uses the object overload, so numbers or other values are formatted with ToString and
			/// nulls become empty.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ConcatObjects(object first, object second, object third)
			{
				return (object)string.Concat(first, second, third);
			}

			/// <summary>
			/// Routes to the instance Dispose(bool) of the given CsvWriter, so target must be a
			/// CsvWriter.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void DisposeCore(object target, bool disposing)
			{
				((CsvWriter)target).Dispose(disposing);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void CloseStream(object stream)
			{
				((Stream)stream).Close();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void SuppressFinalization(object target)
			{
				System.GC.SuppressFinalize(target);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ConcatTwo(object first, object second)
			{
				return (object)((string)(object)string.Concat((string)(first), (string)(second)));
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void WriteText(object writer, object text)
			{
				((TextWriter)writer).Write((string)(text));
			}

			/// <summary>
			/// The result is a new string; the input string is not changed.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ReplaceText(object text, object oldValue, object newValue)
			{
				return (object)((string)text).Replace((string)(oldValue), (string)(newValue));
			}
		}

		internal sealed partial class ArrayListDictionary : IDictionary, ICollection, IEnumerable
		{
			/// <summary>
			/// Hashtable from key to value, used for Contains, the key indexer and duplicate-key
			/// detection. It must hold the same keys as entries.
			/// </summary>
			private object index;
			/// <summary>
			/// ArrayList of DictionaryEntry in position order. This is the source for Count,
			/// positional access, Keys, Values and enumeration.
			/// </summary>
			private object entries;
			/// <summary>
			/// Counted from the list, which gives the same result as the hash table only while both
			/// stores hold the same keys.
			/// </summary>
			public int Count
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return GetCount(entries);
				}
			}
			public bool IsFixedSize
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return false;
				}
			}
			public bool IsReadOnly
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return false;
				}
			}
			public bool IsSynchronized
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return false;
				}
			}
			/// <summary>
			/// Reads by position from the list; an out-of-range position throws from the ArrayList
			/// indexer.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			[System.Runtime.CompilerServices.SpecialName]
			public object ValueAt(int position)
			{
				return ((DictionaryEntry)GetEntryAt(entries, position)).Value;
			}

			/// <summary>
			/// Replaces the value at a position and keeps the key. Example: entries [(a,1),(b,2)]
			/// and SetEntryAt(1,5) give [(a,1),(b,5)] and index[b]=5.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			[System.Runtime.CompilerServices.SpecialName]
			public void SetEntryAt(int position, object value)
			{
				// Checks the range before either store is touched, so a bad position leaves both
				// unchanged.
				if (position < 0 || position >= Count)
					throw new ArgumentOutOfRangeException(StringTable.ResourceStrings.GetString(10422));
				DictionaryEntry entry = (DictionaryEntry)(GetEntryAt(entries, position));
				object key = entry.Key;
				SetListEntryAt(entries, position, (object)(new DictionaryEntry(key, value)));
				// The hash table is updated too, so a later lookup with this[key] sees the new
				// value.
				SetHashValue(index, key, value);
			}

			/// <summary>
			/// Get returns null for a missing key, as Hashtable does, so a missing key cannot be
			/// told apart from one stored with a null value.
			/// </summary>
			public object this[object key]
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return GetHashValue(index, key);
				}

				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				set
				{
					// A new key goes through Add and is appended at the end. An existing key keeps
					// its position and only its value changes in both stores.
					if (!HashContains(index, key))
					{
						Add(key, value);
						return;
					}
					SetHashValue(index, key, value);
					// IndexOfKey scans the list, so updating an existing key costs time linear in
					// Count.
					SetListEntryAt(entries, IndexOfKey(key), (object)(new DictionaryEntry(key, value)));
				}
			}
			/// <summary>
			/// Each call builds a new ArrayList snapshot in position order. Later changes to the
			/// dictionary do not show in a list already returned.
			/// </summary>
			public ICollection Keys
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					ArrayList keys = new ArrayList();
					for (int position = 0; position < GetCount(entries); position++)
						ListAdd(keys, ((DictionaryEntry)(GetEntryAt(entries, position))).Key);
					return keys;
				}
			}
			public ICollection Values
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					ArrayList values = new ArrayList();
					for (int position = 0; position < GetCount(entries); position++)
						ListAdd(values, ((DictionaryEntry)(GetEntryAt(entries, position))).Value);
					return values;
				}
			}
			public object SyncRoot
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return this;
				}
			}
			/// <summary>
			/// Hashtable.Add runs first and throws on a duplicate or null key, so the list is not
			/// appended in that case and both stores keep the same keys.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void Add(object key, object value)
			{
				HashAdd(index, key, value);
				ListAdd(entries, (object)(new DictionaryEntry(key, value)));
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void Clear()
			{
				HashClear(index);
				ListClear(entries);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public bool Contains(object key)
			{
				return HashContains(index, key);
			}

			/// <summary>
			/// Copies from the hash table, so entries arrive in hash table order rather than
			/// position order. Items are DictionaryEntry values.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void CopyTo(Array array, int arrayIndex)
			{
				CopyToArray(index, array, arrayIndex);
			}

			/// <summary>
			/// Same copy as CopyTo, typed for DictionaryEntry arrays.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void CopyTo2(DictionaryEntry[] array, int arrayIndex)
			{
				CopyToArray(index, array, arrayIndex);
			}

			/// <summary>
			/// A position equal to Count appends. Example: with Count 2, InsertAt(2, k, v) adds at
			/// the end and InsertAt(3, k, v) throws.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void InsertAt(int position, object key, object value)
			{
				if (position > Count)
					throw new ArgumentOutOfRangeException(StringTable.ResourceStrings.GetString(10436));
				// The hash add comes first so a duplicate key throws before the list changes.
				HashAdd(index, key, value);
				ListInsert(entries, position, (object)(new DictionaryEntry(key, value)));
			}

			/// <summary>
			/// Removes from the hash table, then finds the list position by a linear scan and
			/// removes that entry.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void Remove(object key)
			{
				HashRemove(index, key);
				RemoveAtIndex(entries, IndexOfKey(key));
			}

			/// <summary>
			/// Looks up the key at the position first, because the hash table can only remove by
			/// key.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void RemoveAt2(int position)
			{
				if (position >= Count)
					throw new ArgumentOutOfRangeException(StringTable.ResourceStrings.GetString(10450));
				HashRemove(index, ((DictionaryEntry)(GetEntryAt(entries, position))).Key);
				RemoveAtIndex(entries, position);
			}

			/// <summary>
			/// All three enumerators are built over the entry list rather than the hash table.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public IEnumerator GetOrderedEnumerator()
			{
				return new ArrayListDictionaryEnumerator((ArrayList)(entries));
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			IDictionaryEnumerator IDictionary.GetEnumerator()
			{
				return new ArrayListDictionaryEnumerator((ArrayList)(entries));
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			IEnumerator IEnumerable.GetEnumerator()
			{
				return new ArrayListDictionaryEnumerator((ArrayList)(entries));
			}

			/// <summary>
			/// Linear search over the list using the stored key's Equals. Returns -1 when no entry
			/// matches.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private int IndexOfKey(object key)
			{
				for (int position = 0; position < GetCount(entries); position++)
				{
					DictionaryEntry entry = (DictionaryEntry)(GetEntryAt(entries, position));
					if (entry.Key.Equals(key))
						return position;
				}
				return -1;
			}

			/// <summary>
			/// Both stores are created empty before InitializeBase receives the instance.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public ArrayListDictionary()
			{
				TerminateHost();
				index = new Hashtable();
				entries = new ArrayList();
				InitializeBase(this);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int GetCount(object list)
			{
				return ((ArrayList)list).Count;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetEntryAt(object list, int position)
			{
				return ((ArrayList)list)[position];
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void SetListEntryAt(object list, int position, object value)
			{
				((ArrayList)list)[position] = value;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void SetHashValue(object table, object key, object value)
			{
				((Hashtable)table)[key] = value;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetHashValue(object table, object key)
			{
				return ((Hashtable)table)[key];
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool HashContains(object table, object key)
			{
				return ((Hashtable)table).Contains(key);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int ListAdd(object list, object value)
			{
				return ((ArrayList)list).Add(value);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void HashAdd(object table, object key, object value)
			{
				((Hashtable)table).Add(key, value);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void HashClear(object table)
			{
				((Hashtable)table).Clear();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void ListClear(object list)
			{
				((ArrayList)list).Clear();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void CopyToArray(object table, object array, int arrayIndex)
			{
				((Hashtable)table).CopyTo((Array)array, arrayIndex);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void ListInsert(object list, int position, object value)
			{
				((ArrayList)list).Insert(position, value);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void HashRemove(object table, object key)
			{
				((Hashtable)table).Remove(key);
			}
		}
	}
}
