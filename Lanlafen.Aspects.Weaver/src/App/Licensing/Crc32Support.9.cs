/*
 * Computes a table-driven 32-bit CRC over byte arrays and ASCII strings, parses lines into a
 * key/value table, and builds a report document from a reader. Crc32 keeps its lookup table in
 * static state: one of the BuildTable entry points must run before any hash is computed, and only
 * the first build takes effect. The string paths encode the text to bytes and pass them to
 * ComputeHash2, which returns the four CRC bytes, or a hex string made from them. ConfigParser
 * fills its hashtable in one pass in its constructor, and ReportDocument creates its result and
 * item list before loading from a reader.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace App.Licensing
{
   internal sealed partial class Crc32Support
   {
      /// <summary>
      /// Static-only CRC helper: the private constructor prevents instances, and all state is
      /// shared by every caller in the process.
      /// </summary>
      internal sealed class Crc32
      {
         #region Constants

         /// <summary>
         /// Number of table entries, one for each possible byte value.
         /// </summary>
         public const int TableSize = 256;

         [CLSCompliant(false)]
         public const uint Polynomial = 0xEDB88320u;

         #endregion

         #region Private fields

         /// <summary>
         /// Holds a uint[] of TableSize entries, created by the static constructor and filled by
         /// BuildTable.
         /// </summary>
         static private object crcTable;

         #endregion

         #region Static fields, constructor and properties

         /// <summary>
         /// Set to Polynomial by the static constructor and then replaced by the value passed to
         /// the first BuildTable call.
         /// </summary>
         static uint activePolynomial;

         /// <summary>
         /// Guard flag: BuildTable returns early once it is true, and ComputeHash2 refuses to run
         /// while it is false.
         /// </summary>
         static bool isComplete;

         [MethodImpl(MethodImplOptions.NoInlining)]
         static Crc32(){
            // Allocating the table does not fill it, so IsComplete stays false until BuildTable
            // runs.
            crcTable = new uint[TableSize]; activePolynomial = Polynomial;
         }

         #endregion

         #region Private constructors

         [MethodImpl(MethodImplOptions.NoInlining)]
         private Crc32(){
         }

         #endregion

         [MethodImpl(MethodImplOptions.NoInlining)]
         static public bool IsComplete(){
            return isComplete;
         }

         [CLSCompliant(false)]
         static public uint ActivePolynomial
         {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return activePolynomial; }
         }

         [MethodImpl(MethodImplOptions.NoInlining)]
         [CLSCompliant(false)]
         static public void BuildTable(
            uint e)
         {
            uint o, r, t;
            // Later builds are ignored, even with a different polynomial, so the first caller
            // decides the table for the whole process.
            if (isComplete){return;}
            activePolynomial = e;
            for (o = 0; o < 256; o++){
               t = o;
               for (r = 8; r > 0; r--){
                  // Each entry is the byte shifted right eight times, with the polynomial XORed in
                  // whenever a 1 bit drops out. For example, entry 0 stays 0, and entry 128
                  // reaches 1 after seven shifts, then becomes the polynomial itself on the
                  // eighth.
                  if ((t & 1) == 1){t = (t >> 1) ^ activePolynomial;}else{t >>= 1;};
               }
               ((int[])crcTable)[o] = (int)t;
            }
            isComplete = true;
         }

         /// <summary>
         /// Reinterprets the int's bytes as a uint, so -1 becomes 0xFFFFFFFF rather than failing a
         /// checked conversion.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)]
         static public void BuildTableFromInt(int
            e)
         {
            byte[] o;
            uint r;
            o = BitConverter.GetBytes(e);
            r = BitConverter.ToUInt32(o, 0);
            BuildTableFromUInt(r);
         }

         [MethodImpl(MethodImplOptions.NoInlining)]
         static public void BuildTableFromLong(long
            e)
         {
            // Keeps only the low 32 bits, so 0x100000005 builds the same table as 5.
            uint o = (uint)(e & 0xFFFFFFFFL);
            BuildTableFromUInt(o);
         }

         /// <summary>
         /// Builds the table with the Polynomial constant. It has no effect if any table was
         /// already built.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)]
         static public void BuildDefaultTable()
         {
            BuildTableFromUInt(Polynomial);
         }

         [MethodImpl(MethodImplOptions.NoInlining)]
         static public byte[] ComputeHash2(object e)
         {
            byte[] o;
            uint r, t, ak, al;
            // Throws before reading any bytes when no table has been built, with a message taken
            // from the string table.
            if (!isComplete){throw new InvalidOperationException(StringTable.Messages.GetString(8802));}
            // The register starts with all bits set and is inverted again at the end. For an empty
            // array the loop never runs, and the result is 0, returned as four zero bytes.
            al = 0xFFFFFFFF;
            t = (uint)((Array)e).Length;
            // The table index is the input byte XORed with the low byte of the register, so it
            // always falls between 0 and 255.
            for (ak = 0; ak < t; ak++){al = (al >> 8) ^ ((uint[])crcTable)[((byte[])e)[ak] ^ al & 0xFF];}
            // The byte order of the result follows BitConverter, that is, the machine's
            // endianness.
            r = al ^ 0xFFFFFFFF;o = BitConverter.GetBytes(r);
            return o;
         }

         [MethodImpl(MethodImplOptions.NoInlining)]
         static public byte[] ComputeAsciiHash(object
            e)
         {
            // The text is ASCII-encoded before hashing, so the result is the same as
            // ComputeEncodedHash with Encoding.ASCII.
            return (byte[])HashWithEncoding(e, GetAsciiEncoding());
         }

         [MethodImpl(MethodImplOptions.NoInlining)]
         static public string ComputeHexHash(object e)
         {
            string o;byte[] r;int t;
            o = "";
            r = (byte[])HashWithEncoding(e, GetAsciiEncoding());
            // Appends each CRC byte in the array's order, formatted with a format string from the
            // string table.
            for (t = 0; t < r.Length; t++){o = (string)ConcatStrings(o, r[t].ToString(StringTable.Messages.GetString(8972)));}

            return o;
         }

         [MethodImpl(MethodImplOptions.NoInlining)]
         static public byte[] ComputeEncodedHash(object e, object
            o)
         {
            byte[] r;
            // The arguments are swapped here: GetEncodedBytes takes the encoding first and the
            // string second.
            r = (byte[])GetEncodedBytes(o, e);
            return (byte[])HashBytes(r);
         }

         #region Internal methods

         [MethodImpl(MethodImplOptions.NoInlining)]
         static internal object GetIntBytes(int e){ return BitConverter.GetBytes(e); }

         [MethodImpl(MethodImplOptions.NoInlining)]
         static internal uint ReadUInt32(object e, int o){ return BitConverter.ToUInt32((byte[])e, o); }

         [MethodImpl(MethodImplOptions.NoInlining)]
         static internal void BuildTableFromUInt(uint e){ BuildTable(e); }

         [MethodImpl(MethodImplOptions.NoInlining)]
         static internal object GetUIntBytes(uint e){ return BitConverter.GetBytes(e); }

         [MethodImpl(MethodImplOptions.NoInlining)]
         static internal object GetAsciiEncoding(){ return Encoding.ASCII; }

         [MethodImpl(MethodImplOptions.NoInlining)]
         static internal object HashWithEncoding(object e, object o){ return ComputeEncodedHash(e, o); }

         [MethodImpl(MethodImplOptions.NoInlining)]
         static internal object ConcatStrings(object e, object o){ return ((string)e) + ((string)o); }

         [MethodImpl(MethodImplOptions.NoInlining)]
         static internal object GetEncodedBytes(object e, object o){ return ((System.Text.Encoding)e).GetBytes((string)o); }

         [MethodImpl(MethodImplOptions.NoInlining)]
         static internal object HashBytes(object e){ return ComputeHash2(e); }

         #endregion
      }

      /// <summary>
      /// Reads lines into a table of keys and values while it is being constructed. Afterwards it
      /// only answers lookups.
      /// </summary>
      internal sealed class ConfigParser
      {
         #region Private fields

         private object entries;

         #endregion

         #region Constructors

         [MethodImpl(MethodImplOptions.NoInlining)]
         public ConfigParser(string[] e){
            System.Text.RegularExpressions.Regex o, r;string t;string[] ak;string al;string[] am;int an;int ao;
            entries = new System.Collections.Hashtable();
            r = new System.Text.RegularExpressions.Regex(StringTable.Messages.GetString(9012), System.Text.RegularExpressions.RegexOptions.Compiled);
            o = new System.Text.RegularExpressions.Regex(StringTable.Messages.GetString(8980), System.Text.RegularExpressions.RegexOptions.Compiled);
            // Pending key: a key read from a line that had no value, waiting for a value on the
            // next line.
            t = null;
            am = e;
            for (an = 0; an < am.Length; an++){
               al = am[an];
               // Splits the line with the pattern into at most three pieces. The number of pieces
               // decides which case applies.
               ak = (string[])RegexSplit(o, al, 3);
               ao = ak.Length;
               // Any other piece count is skipped and leaves the pending key unchanged.
               switch (ao)
               {
                  case 1:
                     // With no pending key, an unsplit line is ignored.
                     if (t == null){continue;}
                     // The first value stored for a key is kept; later duplicates are dropped,
                     // which also keeps Hashtable.Add from throwing.
                     if (!ContainsKey(entries, t)){
                        ak[0] = (string)RegexReplace(r, ak[0], StringTable.Messages.GetString(9050));
                        AddEntry(entries, t, ak[0]);
                     }
                     t = null;
                     continue;
                  case 2:
                     // A new key ends the previous pending key, which gets a default value from
                     // the string table.
                     if (t != null && !ContainsKey(entries, t)){AddEntry(entries, t, StringTable.Messages.GetString(9058));}
                     t = ak[1];
                     continue;
                  case 3:
                     // A full key/value line also closes any pending key with a default, then
                     // stores its own value after the replace pattern is applied.
                     if (t != null && !ContainsKey(entries, t)){AddEntry(entries, t, StringTable.Messages.GetString(9070));}
                     t = ak[1];
                     if (!ContainsKey(entries, t)){
                        ak[2] = (string)RegexReplace(r, ak[2], StringTable.Messages.GetString(9082));
                        AddEntry(entries, t, ak[2]);
                     }
                     t = null;
                     continue;
               }
            }
            // A key still pending after the last line gets a default value.
            if (t != null && !ContainsKey(entries, t)){AddEntry(entries, t, StringTable.Messages.GetString(9090));}
            return;
         }

         #endregion

         #region Public properties

         /// <summary>
         /// Returns null for a key that was never stored, as the Hashtable indexer does.
         /// </summary>
         public string this[
            string
            e]
         {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get{return (string)GetEntry(entries, e);}
         }

         #endregion

         #region Internal methods

         [MethodImpl(MethodImplOptions.NoInlining)]
         static internal object RegexSplit(object e, object o, int r){ return ((System.Text.RegularExpressions.Regex)e).Split((string)o, r); }

         [MethodImpl(MethodImplOptions.NoInlining)]
         static internal bool ContainsKey(object e, object o){ return ((System.Collections.Hashtable)e).Contains(o); }

         [MethodImpl(MethodImplOptions.NoInlining)]
         static internal object RegexReplace(object e, object o, object r){ return ((System.Text.RegularExpressions.Regex)e).Replace((string)o, (string)r); }

         [MethodImpl(MethodImplOptions.NoInlining)]
         static internal void AddEntry(object e, object o, object r){ ((System.Collections.Hashtable)e).Add(o, r); }

         [MethodImpl(MethodImplOptions.NoInlining)]
         static internal object GetEntry(object e, object o){ return ((System.Collections.Hashtable)e)[o]; }

         #endregion
      }

      #region Nested type: ReportDocument

      internal sealed partial class ReportDocument
      {
         #region Private fields

         private object
            result;
         private object
            items;

         #endregion

         #region Constructors

         [MethodImpl(MethodImplOptions.NoInlining)]
         public ReportDocument(
            System.IO.TextReader
            e
         ) : this(e, ReadOptions.None){ }

         /// <summary>
         /// Both collections are created before Load runs, so Load can write into them. The reader
         /// is wrapped using the given options.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)]
         public ReportDocument(
            System.IO.TextReader
            e,
            ReadOptions
            o
         ){
            items = new System.Collections.ArrayList();
            result = new ParseResult();
            Load(CreateReader(e,o));
         }

         [MethodImpl(MethodImplOptions.NoInlining)]
         public ReportDocument(
            CsvReader
            e
         ){
            result = new ParseResult();
            items = new System.Collections.ArrayList();
            Load(e);
         }

         /// <summary>
         /// Leaves the document empty, with no load.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)]
         public ReportDocument(
         )
         {
            result = new ParseResult();
            items = new System.Collections.ArrayList();
         }

         #endregion

         #region Public methods

         /// <summary>
         /// Returns the same ParseResult instance that the constructor created.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)]
         public ParseResult GetResult()
         {
            return (ParseResult)result;
         }

         #endregion

      }

      #endregion
   }
}
