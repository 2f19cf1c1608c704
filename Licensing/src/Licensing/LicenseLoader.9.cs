/*
 * Holds helpers for a license loader: text-writing helpers in MarkupWriter, an insertion-ordered
 * dictionary with its enumerator, and Loader, a plain record of license and display settings.
 * MarkupWriter's instance methods build a string and pass it to WriteRaw, which writes it to the
 * target TextWriter. OrderedMap keeps every entry twice, in a Hashtable for key lookup and as
 * DictionaryEntry items in an ArrayList for order, and each mutating method updates both.
 * OrderedDictionaryEnumerator walks that same ArrayList by index, and both GetEnumerator methods
 * and GetEnumerator2 hand it out.
 */
using System.Collections;
namespace Licensing
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Management;
	using System.Windows.Forms;
	using System.Text;
	internal sealed partial class LicenseLoader
	{
		internal partial class MarkupWriter : IDisposable
		{
			/// <summary>
			/// Returns the empty string for null; otherwise Delimiter, then the line break held in
			/// the verbatim literal, then the text, so Delimiter "#" and text "abc" give "#", a
			/// newline, "abc".
			/// </summary>
			private string BuildLine(string text)
			{
				if (text == null)
				{
					return "";
				}
				// String.Concat over an object array calls ToString on each item and treats a null
				// item as empty, so a null Delimiter adds nothing.
				object[] parts = new object[]
				{
					"",
					(object)Delimiter,
					@"
",
					text
				};
				return (string)ConcatArray(parts);
			}

			/// <summary>
			/// Writes the buffer's current contents followed by the text in one Write call; the
			/// buffer is read here but not cleared.
			/// </summary>
			private void WriteText2(string text)
			{
				WriteRaw(target, Concat2(buffer.ToString(), text));
			}
			/// <summary>
			/// Appends indentText after the text, not before, so with buffer "  ", text "x" and
			/// indentText ";" the target receives "  x;".
			/// </summary>
			private void WriteWithSuffix(string text)
			{
				WriteText2((string)Concat2(text, indentText));
			}
			/// <summary>
			/// Deletes every occurrence of the looked-up resource string from the text and returns
			/// the rest; the input string is left unchanged.
			/// </summary>
			private string RemoveToken(string text)
			{
				return (string)ReplaceText(text, v.ResourceKeys.GetString(12448), "");
			}
			/// <summary>
			/// The static helpers below cast their object arguments to the expected type, so
			/// passing any other type throws InvalidCastException.
			/// </summary>
			internal static int GetBuilderLength(object builder)
			{
				return ((System.Text.StringBuilder)builder).Length;
			}
			internal static object RemoveFromBuilder(object builder, int startIndex, int length)
			{
				return ((System.Text.StringBuilder)builder).Remove(startIndex, length);
			}
			internal static object AppendChar(object builder, char value)
			{
				return ((System.Text.StringBuilder)builder).Append(value);
			}
			internal static object GetBaseStream(object writer)
			{
				return ((System.IO.StreamWriter)writer).BaseStream;
			}
			internal static void CloseWriter(object writer)
			{
				((System.IO.TextWriter)writer).Close();
			}
			internal static void FlushWriter(object writer)
			{
				((System.IO.TextWriter)writer).Flush();
			}
			internal static object Concat3(object first, object second, object third)
			{
				return System.String.Concat((string)first, (string)second, (string)third);
			}
			internal static object Concat4(object first, object second, object third, object fourth)
			{
				return System.String.Concat((string)first, (string)second, (string)third, (string)fourth);
			}
			internal static object ConcatArray(object values)
			{
				return System.String.Concat((object[])values);
			}
			internal static object ConcatObjects(object first, object second, object third)
			{
				return System.String.Concat(first, second, third);
			}
			/// <summary>
			/// Runs this class's Dispose(bool) on the given writer, passing the flag through
			/// unchanged.
			/// </summary>
			internal static void DisposeFlag(object writer, bool disposing)
			{
				((LicenseLoader.MarkupWriter)writer).Dispose(disposing);
			}
			internal static void CloseStream(object stream)
			{
				((System.IO.Stream)stream).Close();
			}
			internal static void SuppressFinalization(object instance)
			{
				System.GC.SuppressFinalize(instance);
			}
			internal static object Concat2(object first, object second)
			{
				return System.String.Concat((string)first, (string)second);
			}
			internal static void WriteRaw(object writer, object text)
			{
				((System.IO.TextWriter)writer).Write((string)text);
			}
			internal static object ReplaceText(object text, object oldValue, object newValue)
			{
				return ((string)text).Replace((string)oldValue, (string)newValue);
			}
		}
		internal sealed partial class OrderedMap : IDictionary, ICollection, IEnumerable
		{
			/// <summary>
			/// Hashtable keyed by entry key; it answers Contains and the indexer getter and must
			/// hold the same keys as the ordered list.
			/// </summary>
			private object lookup;
			/// <summary>
			/// ArrayList of DictionaryEntry in insertion order; Count, Keys, Values, index access
			/// and enumeration all read from it.
			/// </summary>
			private object ordered;
			public int Count
			{
				get
				{
					return ListCount(ordered);
				}
			}
			public bool IsFixedSize
			{
				get
				{
					return false;
				}
			}
			public bool IsReadOnly
			{
				get
				{
					return false;
				}
			}
			public bool IsSynchronized
			{
				get
				{
					return false;
				}
			}
			/// <summary>
			/// Reads by position with no bounds check of its own; an index outside 0 to Count-1
			/// makes the ArrayList indexer throw ArgumentOutOfRangeException.
			/// </summary>
			public object GetEntryValue(int index)
			{
				return ((System.Collections.DictionaryEntry)GetListEntry(ordered, index)).Value;
			}
			/// <summary>
			/// Keeps the entry's key and position and replaces only its value, in both the list and
			/// the table; for example, index 1 of [(a,1),(b,2)] set to 9 gives [(a,1),(b,9)].
			/// </summary>
			public void SetEntryAt(int index, object value)
			{
				if (index < 0 || index >= Count)
				{
					throw new System.ArgumentOutOfRangeException("the specified index is out of range");
				}
				System.Collections.DictionaryEntry entry = (System.Collections.DictionaryEntry)GetListEntry(ordered, index);
				object key = entry.Key;
				SetListEntry(ordered, index, new System.Collections.DictionaryEntry(key, value));
				SetTableEntry(lookup, key, value);
			}
			/// <summary>
			/// The getter uses only the Hashtable, so a missing key returns null instead of
			/// throwing.
			/// </summary>
			public object this[object key]
			{
				get
				{
					return GetTableEntry(lookup, key);
				}
				set
				{
					// A new key goes through Add and lands at the end; an existing key keeps its
					// position and has its value replaced in both stores, after a linear search
					// for its index.
					if (!TableContains(lookup, key))
					{
						Add(key, value);
						return;
					}
					SetTableEntry(lookup, key, value);
					SetListEntry(ordered, IndexOfKey(key), new System.Collections.DictionaryEntry(key, value));
				}
			}
			/// <summary>
			/// Builds a new ArrayList on each call, in insertion order, so later changes to the map
			/// do not show up in a list already returned.
			/// </summary>
			public ICollection Keys
			{
				get
				{
					System.Collections.ArrayList keys = new System.Collections.ArrayList();
					for (int index = 0; index < ListCount(ordered); index++)
					{
						ListAdd(keys, ((System.Collections.DictionaryEntry)GetListEntry(ordered, index)).Key);
					}
					return keys;
				}
			}
			public ICollection Values
			{
				get
				{
					System.Collections.ArrayList values = new System.Collections.ArrayList();
					for (int index = 0; index < ListCount(ordered); index++)
					{
						ListAdd(values, ((System.Collections.DictionaryEntry)GetListEntry(ordered, index)).Value);
					}
					return values;
				}
			}
			public object SyncRoot
			{
				get
				{
					return this;
				}
			}
			/// <summary>
			/// The Hashtable add runs first, so a duplicate or null key throws before the list is
			/// touched and the two stores stay matched.
			/// </summary>
			public void Add(object key, object value)
			{
				TableAdd(lookup, key, value);
				ListAdd(ordered, new System.Collections.DictionaryEntry(key, value));
			}
			public void Clear()
			{
				TableClear(lookup);
				ListClear(ordered);
			}
			public bool Contains(object key)
			{
				return TableContains(lookup, key);
			}
			/// <summary>
			/// Copies from the Hashtable, so the DictionaryEntry items arrive in hash order rather
			/// than insertion order.
			/// </summary>
			public void CopyTo(System.Array array, int index)
			{
				TableCopyTo(lookup, array, index);
			}
			public void CopyTo2(System.Collections.DictionaryEntry[] array, int index)
			{
				TableCopyTo(lookup, array, index);
			}
			/// <summary>
			/// Allows index equal to Count, which appends; the key goes into the Hashtable first,
			/// so a duplicate key throws before the list changes.
			/// </summary>
			public void InsertAt(int index, object key, object value)
			{
				if (index > Count)
				{
					throw new System.ArgumentOutOfRangeException("the specified index is out of range");
				}
				TableAdd(lookup, key, value);
				ListInsert(ordered, index, new System.Collections.DictionaryEntry(key, value));
			}
			/// <summary>
			/// A key that is not present leaves both stores unchanged.
			/// </summary>
			public void Remove(object key)
			{
				TableRemove(lookup, key);
				// Linear search with Equals on each stored key, so removal costs time in
				// proportion to Count.
				int index = IndexOfKey(key);
				if (index >= 0)
				{
					ListRemoveAt(ordered, index);
				}
			}
			/// <summary>
			/// Reads the key at the position first so the same entry can be dropped from the
			/// Hashtable before the list entry is removed.
			/// </summary>
			public void RemoveAt2(int index)
			{
				if (index >= Count)
				{
					throw new System.ArgumentOutOfRangeException("the specified index is out of range");
				}
				TableRemove(lookup, ((System.Collections.DictionaryEntry)GetListEntry(ordered, index)).Key);
				ListRemoveAt(ordered, index);
			}
			/// <summary>
			/// The enumerator shares this map's live ArrayList, so changes made during enumeration
			/// are seen by it and are not detected.
			/// </summary>
			public System.Collections.IEnumerator GetEnumerator2()
			{
				return new LicenseLoader.OrderedDictionaryEnumerator((System.Collections.ArrayList)ordered);
			}
			System.Collections.IDictionaryEnumerator System.Collections.IDictionary.GetEnumerator()
			{
				return new LicenseLoader.OrderedDictionaryEnumerator((System.Collections.ArrayList)ordered);
			}
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return new LicenseLoader.OrderedDictionaryEnumerator((System.Collections.ArrayList)ordered);
			}
			/// <summary>
			/// Returns the position of the first entry whose key equals the argument, or -1; it
			/// calls Equals on the stored key, not on the argument.
			/// </summary>
			private int IndexOfKey(object key)
			{
				for (int index = 0; index < ListCount(ordered); index++)
				{
					System.Collections.DictionaryEntry entry = (System.Collections.DictionaryEntry)GetListEntry(ordered, index);
					if (entry.Key.Equals(key))
					{
						return index;
					}
				}
				return -1;
			}
			/// <summary>
			/// Both stores start empty; InitializeInstance then receives the finished instance.
			/// </summary>
			public OrderedMap()
			{
				lookup = new System.Collections.Hashtable();
				ordered = new System.Collections.ArrayList();
				InitializeInstance(this);
			}
			internal static int ListCount(object list)
			{
				return ((System.Collections.ArrayList)list).Count;
			}
			internal static object GetListEntry(object list, int index)
			{
				return ((System.Collections.ArrayList)list)[index];
			}
			internal static void SetListEntry(object list, int index, object value)
			{
				((System.Collections.ArrayList)list)[index] = value;
			}
			internal static void SetTableEntry(object table, object key, object value)
			{
				((System.Collections.Hashtable)table)[key] = value;
			}
			internal static object GetTableEntry(object table, object key)
			{
				return ((System.Collections.Hashtable)table)[key];
			}
			internal static bool TableContains(object table, object key)
			{
				return ((System.Collections.Hashtable)table).Contains(key);
			}
			internal static int ListAdd(object list, object value)
			{
				return ((System.Collections.ArrayList)list).Add(value);
			}
			internal static void TableAdd(object table, object key, object value)
			{
				((System.Collections.Hashtable)table).Add(key, value);
			}
			internal static void TableClear(object table)
			{
				((System.Collections.Hashtable)table).Clear();
			}
			internal static void ListClear(object list)
			{
				((System.Collections.ArrayList)list).Clear();
			}
			internal static void TableCopyTo(object table, object array, int index)
			{
				((System.Collections.Hashtable)table).CopyTo((System.Array)array, index);
			}
			internal static void ListInsert(object list, int index, object value)
			{
				((System.Collections.ArrayList)list).Insert(index, value);
			}
			internal static void TableRemove(object table, object key)
			{
				((System.Collections.Hashtable)table).Remove(key);
			}
			internal static void ListRemoveAt(object list, int index)
			{
				((System.Collections.ArrayList)list).RemoveAt(index);
			}
		}
		internal sealed partial class OrderedDictionaryEnumerator : IDictionaryEnumerator, IEnumerator
		{
			/// <summary>
			/// Index into entries; -1 means before the first item, and a value equal to or above
			/// the count means past the end.
			/// </summary>
			private int position;
			private object entries;
			/// <summary>
			/// Stores the caller's list itself, not a copy, and starts before the first entry so
			/// the first MoveNext lands on index 0.
			/// </summary>
			internal OrderedDictionaryEnumerator(System.Collections.ArrayList list)
			{
				position = -1;
				InitializeInstance(this);
				entries = list;
			}
			/// <summary>
			/// Throws InvalidOperationException before the first MoveNext and after MoveNext has
			/// returned false.
			/// </summary>
			object System.Collections.IEnumerator.Current
			{
				get
				{
					if (position < 0 || position >= ListCount(entries))
					{
						throw new System.InvalidOperationException();
					}
					return GetListEntry(entries, position);
				}
			}
			public System.Collections.DictionaryEntry GetCurrentEntry()
			{
				if (position < 0 || position >= ListCount(entries))
				{
					throw new System.InvalidOperationException();
				}
				return (System.Collections.DictionaryEntry)GetListEntry(entries, position);
			}
			public System.Collections.DictionaryEntry Entry
			{
				get
				{
					return GetCurrentEntry();
				}
			}
			public object Key
			{
				get
				{
					return Entry.Key;
				}
			}
			public object Value
			{
				get
				{
					return Entry.Value;
				}
			}
			/// <summary>
			/// Advances first and then checks the bound, so a two-entry list gives true, true,
			/// false; later calls keep returning false.
			/// </summary>
			public bool MoveNext()
			{
				position++;
				if (position >= ListCount(entries))
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			/// <summary>
			/// Goes back to before the first entry; the next MoveNext starts again at index 0.
			/// </summary>
			public void Reset()
			{
				position = -1;
			}
			internal static int ListCount(object list)
			{
				return ((System.Collections.ArrayList)list).Count;
			}
			internal static object GetListEntry(object list, int index)
			{
				return ((System.Collections.ArrayList)list)[index];
			}
		}
		internal sealed partial class Loader
		{
			/// <summary>
			/// Loader only holds public fields with no accessors or logic, so each starts at its
			/// type default (false, 0, null) until other code sets it.
			/// </summary>
			public bool IsProfileEnabled;
			public bool IsServerSyncEnabled;
			public bool IsOfflineModeAllowed;
			public bool IsCompactMode;
			public object CustomerName;
			public object CompanyName;
			public object BackupPath;
			public object SupportEmail;
			public bool IsUpgradeAvailable;
			public object UserName;
			public bool IsAutoRenewing;
			public bool IsAuditLogged;
			public bool IsTelemetryOptedIn;
			public bool IsNotificationShown;
			public bool IsDebugBuild;
			public bool IsBetaChannel;
			public bool IsPrivacyAccepted;
			public bool IsLegacyActivation;
			public bool IsCrashReportingOn;
			public bool IsUpdateCheckEnabled;
			public bool IsRemoteDesktopAllowed;
			public bool IsAnonymousUsage;
			public bool IsGracePeriodActive;
			public bool IsPrintEnabled;
			public bool IsExportEnabled;
			public bool IsImportEnabled;
			public bool IsSharingAllowed;
			public bool IsWatermarked;
			public bool IsEncrypted;
			public int RetryCount;
			public bool IsHelpEnabled;
			public bool IsSilentInstall;
			public object Backup;
			public object ActivationToken;
			public bool IsPerpetual;
			public bool IsSupportIncluded;
			public bool IsFirewallAllowed;
			public bool IsDemoMode;
			public bool IsProxyUsed;
			public bool IsLicenseLocked;
			public bool IsOfflineKeyAccepted;
			public bool IsTrialExtended;
			internal object ActiveSession;
			public object ErrorMessage;
			public object WarningMessage;
			public object StatusText;
			public object Buffer;
			public object ProxyAddress;
			public object MachineName;
			public bool IsInstalled;
			public bool IsValidated;
			public bool IsRenewalDue;
			public bool IsBlocked;
			public bool IsExpired;
			public bool IsRegistered;
			public bool IsReadOnly;
			/// <summary>
			/// Defaults to DateTime.MinValue until assigned, as does ExpiryDate.
			/// </summary>
			public System.DateTime InstallDate;
			public object UpgradeUrl;
			public bool HasTrialExtension;
			public bool IsActivated;
			public bool IsExpired2;
			public bool IsBlocked2;
			public bool IsPerpetual2;
			public bool IsSubscription;
			public bool IsLicenseValid;
			public int MaxUsers;
			public int UsedDays;
			public bool IsTrialAllowed;
			public License.EvaluationType EvaluationKind;
			public int DaysRemaining;
			public int MaxSeats;
			public int GraceDays;
			public int Edition;
			public bool IsEvaluationStarted;
			public object ContactName;
			public object LicenseeName;
			public bool IsLicenseActive;
			public bool IsTrialActive;
			public bool IsAdminLocked;
			public object BuildNumber;
			public object ExpiryText;
			public object ServerEndpoint;
			public object HostName;
			public object ModuleName;
			public object VersionText;
			/// <summary>
			/// Color is a struct, so both colors start as Color.Empty until assigned.
			/// </summary>
			public System.Drawing.Color BorderColor;
			public System.Drawing.Color HeaderColor;
			public bool IsCentered;
			public bool IsHighlighted;
			public object Checksum;
			public bool IsLocked;
			public bool IsLocked2;
			public object Content;
			public object Owner;
			public bool IsOverridden;
			public System.DateTime ExpiryDate;
			public bool IsNetworkLicense;
			public License.EvaluationType EvaluationKind2;
			public int ErrorCount;
			public object Attributes;
			public bool IsVerified;
			internal object ByteBuffer;
		}
	}
}
