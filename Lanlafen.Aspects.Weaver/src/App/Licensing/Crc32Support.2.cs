/*
 * Builds strings from a set of stored values chosen by boolean flags, either by joining the raw
 * values or by chaining MD5 digests over them. The two Build methods put the chosen values in a
 * fixed order, placing a table-supplied separator between each pair. The two Compute methods
 * append two formatted bytes from each chosen value's MD5 hash. For each value left out, they take
 * the bytes instead from a hash of the text built so far, so every segment depends on the ones
 * before it. The order of the steps therefore decides the output.
 */
namespace App.Licensing {
	internal sealed partial class Crc32Support {
		/// <summary>
		/// Joins the default, sixth, seventh and fifth values, in that order, for the flags that
		/// are set. A separator goes in only once text is non-empty, so the result never starts
		/// with one. With every flag false the result is "". If the default value is an empty
		/// string, the sixth value is added with no separator before it.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static string BuildHeaderText(bool useDefault,bool useSixth,bool useSeventh,bool useFifth) {
			string text="";
			if (useDefault) {
				text=(string)ReadDefaultValue();
			}
			if (useSixth) {
				// This guard is checked on each flag. Dropping it would put a separator at the
				// front whenever an earlier value is left out.
				if (text.Length>0) {
					text=(string)ConcatStrings(text,StringTable.Messages.gx1Jhg4vKT(3850));
				}
				text=(string)ConcatStrings(text,ReadSixthValue());
			}
			if (useSeventh) {
				if (text.Length>0) {
					text=(string)ConcatStrings(text,StringTable.Messages.gx1Jhg4vKT(3856));
				}
				text=(string)ConcatStrings(text,ReadSeventhValue());
			}
			// The fifth value is the last to be added. This is where the header differs from the
			// footer, which uses the eighth value here.
			if (useFifth) {
				if (text.Length>0) {
					text=(string)ConcatStrings(text,StringTable.Messages.gx1Jhg4vKT(3862));
				}
				text=(string)ConcatStrings(text,ReadFifthValue());
			}
			return text;
		}
		/// <summary>
		/// Same joining rules as BuildHeaderText, with the eighth value in place of the fifth and
		/// separators drawn from other table entries. For example, with only useSeventh and
		/// useEighth set, the result is the seventh value, one separator, then the eighth value.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static string BuildFooterText(bool useDefault,bool useSixth,bool useSeventh,bool useEighth) {
			string text="";
			if (useDefault) {
				text=(string)ReadDefaultValue();
			}
			if (useSixth) {
				if (text.Length>0) {
					text=(string)ConcatStrings(text,StringTable.Messages.gx1Jhg4vKT(3868));
				}
				text=(string)ConcatStrings(text,ReadSixthValue());
			}
			if (useSeventh) {
				if (text.Length>0) {
					text=(string)ConcatStrings(text,StringTable.Messages.gx1Jhg4vKT(3874));
				}
				text=(string)ConcatStrings(text,ReadSeventhValue());
			}
			if (useEighth) {
				if (text.Length>0) {
					text=(string)ConcatStrings(text,StringTable.Messages.gx1Jhg4vKT(3880));
				}
				text=(string)ConcatStrings(text,ReadEighthValue());
			}
			return text;
		}
		/// <summary>
		/// Turns up to four values into a fingerprint string. For each of the default, sixth,
		/// seventh and ninth positions it appends two hash bytes and a trailing table string. The
		/// last step adds two bytes from a hash of the whole accumulated text.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static string ComputeMd5Hex(bool useDefault,bool useSixth,bool useSeventh,bool useNinth) {
			string text="";
			// The call sits before the MD5 provider is created, and this order is the same in both
			// Compute methods.
			SetMachineKeyStore(true);
			// One MD5 instance is reused for every hash in this call.
			System.Security.Cryptography.MD5 md5=new System.Security.Cryptography.MD5CryptoServiceProvider();
			if (useDefault) {
				byte[] defaultHash=(byte[])ComputeHashBytes(md5,GetEncodedBytes(GetUnicodeEncoding(),ReadDefaultValue()));
				// MD5 gives 16 bytes, so every index used in these methods (1, 2, 3, 7, 9, 11, 14,
				// 15) is within 0–15. A present value contributes bytes 3 and 11.
				text=(string)ConcatStrings(text,defaultHash[3].ToString(StringTable.Messages.gx1Jhg4vKT(3886)));
				text=(string)ConcatThree(text,defaultHash[11].ToString(StringTable.Messages.gx1Jhg4vKT(3894)),StringTable.Messages.gx1Jhg4vKT(3902));
			}
			else {
				// With no default value, the text is seeded from a table string instead of a hash.
				// The fallback branches below then hash this seed.
				text=StringTable.Messages.gx1Jhg4vKT(3908);
			}
			if (useSixth) {
				byte[] sixthHash=(byte[])ComputeHashBytes(md5,GetEncodedBytes(GetUnicodeEncoding(),ReadSixthValue()));
				text=(string)ConcatStrings(text,sixthHash[3].ToString(StringTable.Messages.gx1Jhg4vKT(3922)));
				text=(string)ConcatThree(text,sixthHash[11].ToString(StringTable.Messages.gx1Jhg4vKT(3930)),StringTable.Messages.gx1Jhg4vKT(3938));
			}
			else {
				// The sixth value is missing here, so the bytes come from hashing the text built
				// so far, using bytes 15 and 7. Each fallback uses its own pair of indices: 15/7,
				// 2/14, then 1/9.
				byte[] textHash=(byte[])ComputeHashBytes(md5,GetEncodedBytes(GetUnicodeEncoding(),text));
				text=(string)ConcatStrings(text,textHash[15].ToString(StringTable.Messages.gx1Jhg4vKT(3944)));
				text=(string)ConcatThree(text,textHash[7].ToString(StringTable.Messages.gx1Jhg4vKT(3952)),StringTable.Messages.gx1Jhg4vKT(3960));
			}
			if (useSeventh) {
				byte[] seventhHash=(byte[])ComputeHashBytes(md5,GetEncodedBytes(GetUnicodeEncoding(),ReadSeventhValue()));
				text=(string)ConcatStrings(text,seventhHash[3].ToString(StringTable.Messages.gx1Jhg4vKT(3966)));
				text=(string)ConcatThree(text,seventhHash[11].ToString(StringTable.Messages.gx1Jhg4vKT(3974)),StringTable.Messages.gx1Jhg4vKT(3982));
			}
			else {
				byte[] textHash=(byte[])ComputeHashBytes(md5,GetEncodedBytes(GetUnicodeEncoding(),text));
				text=(string)ConcatStrings(text,textHash[2].ToString(StringTable.Messages.gx1Jhg4vKT(3988)));
				text=(string)ConcatThree(text,textHash[14].ToString(StringTable.Messages.gx1Jhg4vKT(3996)),StringTable.Messages.gx1Jhg4vKT(4004));
			}
			if (useNinth) {
				byte[] ninthHash=(byte[])ComputeHashBytes(md5,GetEncodedBytes(GetUnicodeEncoding(),ReadNinthValue()));
				text=(string)ConcatStrings(text,ninthHash[3].ToString(StringTable.Messages.gx1Jhg4vKT(4010)));
				text=(string)ConcatThree(text,ninthHash[11].ToString(StringTable.Messages.gx1Jhg4vKT(4018)),StringTable.Messages.gx1Jhg4vKT(4026));
			}
			else {
				byte[] textHash=(byte[])ComputeHashBytes(md5,GetEncodedBytes(GetUnicodeEncoding(),text));
				text=(string)ConcatStrings(text,textHash[1].ToString(StringTable.Messages.gx1Jhg4vKT(4032)));
				text=(string)ConcatThree(text,textHash[9].ToString(StringTable.Messages.gx1Jhg4vKT(4040)),StringTable.Messages.gx1Jhg4vKT(4048));
			}
			// The closing pair, bytes 1 and 9, is taken over the full text. It is appended with
			// ConcatStrings alone, so no trailing table string follows it.
			byte[] finalHash=(byte[])ComputeHashBytes(md5,GetEncodedBytes(GetUnicodeEncoding(),text));
			text=(string)ConcatStrings(text,finalHash[1].ToString(StringTable.Messages.gx1Jhg4vKT(4054)));
			text=(string)ConcatStrings(text,finalHash[9].ToString(StringTable.Messages.gx1Jhg4vKT(4062)));
			return text;
		}
		/// <summary>
		/// Step for step the same as ComputeMd5Hex, but the last slot reads the tenth value instead
		/// of the ninth, and the format and separator strings come from other table entries.
		/// Changing either method's step order or byte indices changes its output.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static string ComputeMd5HexChecked(bool useDefault,bool useSixth,bool useSeventh,bool useTenth) {
			string text="";
			SetMachineKeyStore(true);
			System.Security.Cryptography.MD5 md5=new System.Security.Cryptography.MD5CryptoServiceProvider();
			if (useDefault) {
				byte[] defaultHash=(byte[])ComputeHashBytes(md5,GetEncodedBytes(GetUnicodeEncoding(),ReadDefaultValue()));
				text=(string)ConcatStrings(text,defaultHash[3].ToString(StringTable.Messages.gx1Jhg4vKT(4070)));
				text=(string)ConcatThree(text,defaultHash[11].ToString(StringTable.Messages.gx1Jhg4vKT(4078)),StringTable.Messages.gx1Jhg4vKT(4086));
			}
			else {
				text=StringTable.Messages.gx1Jhg4vKT(4092);
			}
			if (useSixth) {
				byte[] sixthHash=(byte[])ComputeHashBytes(md5,GetEncodedBytes(GetUnicodeEncoding(),ReadSixthValue()));
				text=(string)ConcatStrings(text,sixthHash[3].ToString(StringTable.Messages.gx1Jhg4vKT(4106)));
				text=(string)ConcatThree(text,sixthHash[11].ToString(StringTable.Messages.gx1Jhg4vKT(4114)),StringTable.Messages.gx1Jhg4vKT(4122));
			}
			else {
				byte[] textHash=(byte[])ComputeHashBytes(md5,GetEncodedBytes(GetUnicodeEncoding(),text));
				text=(string)ConcatStrings(text,textHash[15].ToString(StringTable.Messages.gx1Jhg4vKT(4128)));
				text=(string)ConcatThree(text,textHash[7].ToString(StringTable.Messages.gx1Jhg4vKT(4136)),StringTable.Messages.gx1Jhg4vKT(4144));
			}
			if (useSeventh) {
				byte[] seventhHash=(byte[])ComputeHashBytes(md5,GetEncodedBytes(GetUnicodeEncoding(),ReadSeventhValue()));
				text=(string)ConcatStrings(text,seventhHash[3].ToString(StringTable.Messages.gx1Jhg4vKT(4150)));
				text=(string)ConcatThree(text,seventhHash[11].ToString(StringTable.Messages.gx1Jhg4vKT(4158)),StringTable.Messages.gx1Jhg4vKT(4166));
			}
			else {
				byte[] textHash=(byte[])ComputeHashBytes(md5,GetEncodedBytes(GetUnicodeEncoding(),text));
				text=(string)ConcatStrings(text,textHash[2].ToString(StringTable.Messages.gx1Jhg4vKT(4172)));
				text=(string)ConcatThree(text,textHash[14].ToString(StringTable.Messages.gx1Jhg4vKT(4180)),StringTable.Messages.gx1Jhg4vKT(4188));
			}
			// Reading the tenth value here is the only structural difference from ComputeMd5Hex.
			// If useTenth is false, the fallback hashes the text built so far and takes bytes 1
			// and 9.
			if (useTenth) {
				byte[] tenthHash=(byte[])ComputeHashBytes(md5,GetEncodedBytes(GetUnicodeEncoding(),ReadTenthValue()));
				text=(string)ConcatStrings(text,tenthHash[3].ToString(StringTable.Messages.gx1Jhg4vKT(4194)));
				text=(string)ConcatThree(text,tenthHash[11].ToString(StringTable.Messages.gx1Jhg4vKT(4202)),StringTable.Messages.gx1Jhg4vKT(4210));
			}
			else {
				byte[] textHash=(byte[])ComputeHashBytes(md5,GetEncodedBytes(GetUnicodeEncoding(),text));
				text=(string)ConcatStrings(text,textHash[1].ToString(StringTable.Messages.gx1Jhg4vKT(4216)));
				text=(string)ConcatThree(text,textHash[9].ToString(StringTable.Messages.gx1Jhg4vKT(4224)),StringTable.Messages.gx1Jhg4vKT(4232));
			}
			byte[] finalHash=(byte[])ComputeHashBytes(md5,GetEncodedBytes(GetUnicodeEncoding(),text));
			text=(string)ConcatStrings(text,finalHash[1].ToString(StringTable.Messages.gx1Jhg4vKT(4238)));
			text=(string)ConcatStrings(text,finalHash[9].ToString(StringTable.Messages.gx1Jhg4vKT(4246)));
			return text;
		}
	}
}
