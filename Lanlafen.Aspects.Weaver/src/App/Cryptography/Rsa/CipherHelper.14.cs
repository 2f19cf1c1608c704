/*
 * Casts untyped arguments to their concrete types and forwards each call to an ArrayList,
 * ErrorReport or CollectionHelpers instance. ErrorLog holds static one-line forwarders of this
 * kind. IEntryContainer is a collection of ErrorLog records kept in one CollectionHelpers store;
 * its indexers, count, copy and enumeration all route through static forwarders that take the
 * store as an object. CsvWriter turns section, key/value, attribute, element and field calls into
 * lines on a TextWriter, tracking a WriterState as it goes. It keeps an indentation buffer that is
 * rebuilt whenever IndentWidth changes.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace App.Cryptography.Rsa
{
	internal sealed partial class CipherHelper
	{
		internal sealed partial class ErrorLog
		{
			/// <summary>
			/// Returns the title of the ErrorReport passed in. An argument of any other type fails
			/// the cast with an InvalidCastException.
			/// </summary>
			internal static object ReadValue(object e)
			{
				return ((CipherHelper.ErrorReport)e).GetTitle();
			}

			/// <summary>
			/// Returns the index at which ArrayList.Add placed the item, which is the list's count
			/// before the call.
			/// </summary>
			internal static int ListAdd(object e, object o)
			{
				return ((ArrayList)e).Add(o);
			}

			internal static int ListCount(object e)
			{
				return ((ArrayList)e).Count;
			}

			/// <summary>
			/// Copies every list element into array o, starting at index r. ArrayList.CopyTo throws
			/// if the array is too small to hold them from that position.
			/// </summary>
			internal static void ListCopyTo(object e, object o, int r)
			{
				((ArrayList)e).CopyTo((Array)o, r);
			}

			internal static void WriteText(object e, object o)
			{
				((CipherHelper.ErrorReport)e).SetMessage((string)o);
			}

			internal static void WriteDetail(object e, object o)
			{
				((CipherHelper.ErrorReport)e).SetDetail((string)o);
			}

			internal static void MapAdd(object e, object o, object r)
			{
				((CipherHelper.CollectionHelpers)e).Add(o, r);
			}

			/// <summary>
			/// Uses string.Concat(object, object), so a null argument contributes an empty string
			/// rather than throwing.
			/// </summary>
			internal static object Concatenate(object e, object o)
			{
				return (object)(string.Concat((object)e, o));
			}

			internal static void MapRemove(object e, object o)
			{
				((CipherHelper.CollectionHelpers)e).Remove(o);
			}
		}

		internal partial class IEntryContainer : ICollection, IEnumerable
		{
			/// <summary>
			/// The CollectionHelpers instance created in the constructor. Every member of the
			/// container reads or changes it through the static forwarders below.
			/// </summary>
			private object store;

			/// <summary>
			/// Looks up a record by position through CollectionHelpers.GetAt and casts the result
			/// to ErrorLog.
			/// </summary>
			public CipherHelper.ErrorLog this[int e]
			{
				get
				{
					return (CipherHelper.ErrorLog)CipherHelper.IEntryContainer.GetItemAt(store, e);
				}
			}

			/// <summary>
			/// Looks up a record by key through the store's indexer and casts whatever that indexer
			/// returns to ErrorLog.
			/// </summary>
			public CipherHelper.ErrorLog this[string e]
			{
				get
				{
					return (CipherHelper.ErrorLog)CipherHelper.IEntryContainer.GetItemByKey(store, e);
				}
			}

			public int Count
			{
				get
				{
					return CipherHelper.IEntryContainer.GetCount(this.store);
				}
			}

			public object SyncRoot
			{
				get
				{
					return CipherHelper.IEntryContainer.GetSyncRoot(this.store);
				}
			}

			public bool IsSynchronized
			{
				get
				{
					return CipherHelper.IEntryContainer.GetIsSynchronized(this.store);
				}
			}

			/// <summary>
			/// Throws ArgumentException with a resource message when the store's Contains reports
			/// the record as present. Otherwise the record is stored under the key returned by its
			/// GetKey.
			/// </summary>
			public void AddRecord(CipherHelper.ErrorLog e)
			{
				if (CipherHelper.IEntryContainer.ContainsKey(this.store, e))
				{
					throw new ArgumentException(global::ResourceStrings.Strings.GetString(9498));
				}
				CipherHelper.IEntryContainer.AddEntry(this.store, CipherHelper.IEntryContainer.GetValue(e), e);
			}

			public void RemoveRecord(string e)
			{
				CipherHelper.IEntryContainer.RemoveEntry(this.store, e);
			}

			public void CopyTo(Array e, int o)
			{
				CipherHelper.IEntryContainer.CopyEntriesTo(this.store, e, o);
			}

			/// <summary>
			/// Unlike CopyTo, this goes through the store's ICollection.CopyTo, so the typed
			/// ErrorLog array is filled by the interface implementation.
			/// </summary>
			public void CopyTo2(CipherHelper.ErrorLog[] e, int o)
			{
				CipherHelper.IEntryContainer.CopyCollectionTo(this.store, e, o);
			}

			public IEnumerator GetEnumerator()
			{
				return (IEnumerator)CipherHelper.IEntryContainer.GetEnumeratorOf(this.store);
			}

			/// <summary>
			/// InitializeStorage runs Bootstrap.StartupRegistry.Initialize before the store exists.
			/// InitializeBase then receives the container once the store is set.
			/// </summary>
			public IEntryContainer()
			{
				CipherHelper.IEntryContainer.InitializeStorage();
				this.store = new CipherHelper.CollectionHelpers();
				CipherHelper.IEntryContainer.InitializeBase(this);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetItemAt(object e, int o)
			{
				return ((CipherHelper.CollectionHelpers)e).GetAt(o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetItemByKey(object e, object o)
			{
				return ((CipherHelper.CollectionHelpers)e)[o];
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetCount(object e)
			{
				return ((CipherHelper.CollectionHelpers)e).Count;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetSyncRoot(object e)
			{
				return ((CipherHelper.CollectionHelpers)e).SyncRoot;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool GetIsSynchronized(object e)
			{
				return ((CipherHelper.CollectionHelpers)e).IsSynchronized;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool ContainsKey(object e, object o)
			{
				return ((CipherHelper.CollectionHelpers)e).Contains(o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetValue(object e)
			{
				return ((CipherHelper.ErrorLog)e).GetKey();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AddEntry(object e, object o, object r)
			{
				((CipherHelper.CollectionHelpers)e).Add(o, r);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void RemoveEntry(object e, object o)
			{
				((CipherHelper.CollectionHelpers)e).Remove(o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CopyEntriesTo(object e, object o, int r)
			{
				((CipherHelper.CollectionHelpers)e).CopyTo((Array)o, r);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CopyCollectionTo(object e, object o, int r)
			{
				((ICollection)e).CopyTo((Array)o, r);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetEnumeratorOf(object e)
			{
				return (object)(((CipherHelper.CollectionHelpers)e).CreateEnumerator());
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void InitializeStorage()
			{
				global::Bootstrap.StartupRegistry.Initialize();
			}
		}

		internal partial class CsvWriter : IDisposable
		{
			/// <summary>
			/// Kept non-negative by the setter. It matches the number of spaces held in buffer.
			/// </summary>
			private int indentWidth;

			private bool forceQuotes;

			private CipherHelper.WriterState state;

			private char fieldSeparator;

			private char keyValueSeparator;

			/// <summary>
			/// The TextWriter given to the constructor. Close2, Flush, ToString and Dispose all act
			/// on it.
			/// </summary>
			private object writer;

			private object message;

			/// <summary>
			/// StringBuilder holding indentWidth spaces, rebuilt by the IndentWidth setter.
			/// </summary>
			private object buffer;

			/// <summary>
			/// Set only when the writer passed in is a StreamWriter; otherwise it stays null.
			/// </summary>
			private object stream;

			private bool disposed;

			public int IndentWidth
			{
				get
				{
					return this.indentWidth;
				}
				set
				{
					if (value < 0)
					{
						throw new ArgumentException(global::ResourceStrings.Strings.GetString(9552));
					}
					this.indentWidth = value;
					// Clears the whole buffer before refilling it. For example, setting 3 after 5
					// leaves exactly three spaces, not eight.
					RemoveRange(this.buffer, 0, GetLength(this.buffer));
					for (int o = 0; o < value; o++)
					{
						AppendChar(this.buffer, ' ');
					}
				}
			}

			public bool ForceQuotes
			{
				get
				{
					return this.forceQuotes;
				}
				set
				{
					this.forceQuotes = value;
				}
			}

			public CipherHelper.WriterState State
			{
				get
				{
					return this.state;
				}
			}

			public char FieldSeparator
			{
				get
				{
					return this.fieldSeparator;
				}
				set
				{
					this.fieldSeparator = value;
				}
			}

			public char KeyValueSeparator
			{
				get
				{
					return this.keyValueSeparator;
				}
				set
				{
					this.keyValueSeparator = value;
				}
			}

			/// <summary>
			/// Returns null when the writer given to the constructor was not a StreamWriter.
			/// </summary>
			public Stream BaseStream
			{
				get
				{
					return (Stream)this.stream;
				}
			}

			public CsvWriter(TextWriter e)
			{
				InitializeStorage();
				// Default separators are ';' between fields and '=' between key and value. Both
				// can be changed later through their properties.
				this.fieldSeparator = ';';
				this.keyValueSeparator = '=';
				this.message = global::ResourceStrings.Strings.GetString(9610);
				this.buffer = new StringBuilder();
				InitializeBase(this);
				this.writer = e;
				StreamWriter o = e as StreamWriter;
				if (o != null)
				{
					this.stream = GetBaseStream(o);
				}
			}

			/// <summary>
			/// Sets state to Closed without setting disposed, so a later Dispose still calls
			/// CloseWriter again and also closes the stream.
			/// </summary>
			public void Close2()
			{
				CloseWriter(this.writer);
				this.state = CipherHelper.WriterState.Closed;
			}

			public void Flush()
			{
				FlushWriter(this.writer);
			}

			public override string ToString()
			{
				return this.writer.ToString();
			}

			/// <summary>
			/// Any earlier state becomes Content once a section line is written.
			/// </summary>
			public void WriteSection(string e)
			{
				this.PrepareLine();
				this.state = CipherHelper.WriterState.Content;
				this.WriteLine((string)ConcatStrings(global::ResourceStrings.Strings.GetString(9618), e, global::ResourceStrings.Strings.GetString(9624)));
			}

			public void WriteKeyValue(string e, string o)
			{
				this.PrepareLine();
				this.state = CipherHelper.WriterState.Content;
				this.WriteLine((string)ConcatFour(global::ResourceStrings.Strings.GetString(9630), e, global::ResourceStrings.Strings.GetString(9636), this.EscapeValue(o)));
			}

			public void WriteAttribute(string e, string o)
			{
				this.PrepareEntry();
				this.WriteLine((string)ConcatArray(new object[] { e, global::ResourceStrings.Strings.GetString(9642), this.keyValueSeparator, global::ResourceStrings.Strings.GetString(9648), this.Quote(o) }));
			}

			public void WriteElement(string e, string o, string r)
			{
				this.PrepareEntry();
				this.WriteLine((string)ConcatArray(new object[] { e, global::ResourceStrings.Strings.GetString(9654), this.keyValueSeparator, global::ResourceStrings.Strings.GetString(9660), this.Quote(o), this.EscapeValue(r) }));
			}

			/// <summary>
			/// Only the Start state advances to Prologue here; any other state is kept as it is.
			/// </summary>
			public void WriteNewLine()
			{
				this.PrepareLine();
				if (this.state == CipherHelper.WriterState.Start)
				{
					this.state = CipherHelper.WriterState.Prologue;
				}
				this.WriteLine("");
			}

			public void WriteField(string e)
			{
				this.PrepareLine();
				if (this.state == CipherHelper.WriterState.Start)
				{
					this.state = CipherHelper.WriterState.Prologue;
				}
				// A null field writes an empty line instead of a separator-prefixed one.
				if (e != null)
				{
					this.WriteLine((string)ConcatObjects((object)this.fieldSeparator, global::ResourceStrings.Strings.GetString(9666), e));
				}
				else
				{
					this.WriteLine("");
				}
			}

			public void Dispose()
			{
				InvokeDispose(this, true);
			}

			/// <summary>
			/// The disposed flag makes repeated calls do nothing. Only the call with e true, which
			/// comes from Dispose, suppresses finalization.
			/// </summary>
			protected virtual void Dispose(bool e)
			{
				if (this.disposed)
				{
					return;
				}
				CloseWriter(this.writer);
				CloseStream(this.stream);
				this.disposed = true;
				if (e)
				{
					SuppressFinalization(this);
				}
			}

			/// <summary>
			/// With forceQuotes set, the value is wrapped in double quotes before escaping, so
			/// EscapeText also sees the added quote characters. Without it, the value is only
			/// escaped.
			/// </summary>
			private string Quote(string e)
			{
				string text;
				if (this.forceQuotes)
				{
					text = this.EscapeText((string)ConcatObjects((object)'"', e, (object)'"'));
				}
				else
				{
					text = this.EscapeText(e);
				}
				return text;
			}
		}
	}
}
