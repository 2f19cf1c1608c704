/*
 * Serializes license state and rebases stored paths against a reference file. CompressBytes and
 * WriteLicenseFile put base64-encoded byte arrays into a LicenseRecord, add it to a
 * CompressionStream, write that through a StreamWriter into a MemoryStream, and run the stream
 * through an AesFileCipher transform. When IsEnabled is false, WriteLicenseFile skips all of that
 * and writes the exported bytes directly. GetRelativePath and CombinePath convert paths to and
 * from the reference file's directory. RebaseFields makes six path fields relative, writes the
 * state, then puts the saved values back.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace App.Security
{
	internal sealed partial class AesFileCipher
	{
		internal sealed partial class LicenseState
		{
			[MethodImpl (MethodImplOptions.NoInlining)]
			public byte[] CompressBytes (byte[] e)
			{
				CompressionStream compression;
				LicenseRecord record;
				MemoryStream stream;
				StreamWriter writer;
				AesFileCipher cipher;

				compression = new CompressionStream ();
				record = new LicenseRecord (StringTable.ResourceStrings.f2ZLu9HUqh(19884));
				SaveSectionValues (record, StringTable.ResourceStrings.f2ZLu9HUqh(19932), EncodeBase64 (e), "");
				// The second section holds Checksum, so the record pairs the caller's bytes with
				// this state's checksum.
				SaveSectionValues (record, StringTable.ResourceStrings.f2ZLu9HUqh(19962), EncodeBase64 (Checksum), "");
				AddEntry (ReadWriterBuffer (compression), record);
				stream = new MemoryStream ();
				writer = new StreamWriter (stream);
				WriteTo (compression, writer);
				cipher = new AesFileCipher ();
				// The boolean passed to TransformStream is false here and true in
				// WriteLicenseFile.
				return (byte[])TransformStream (cipher, stream, false);
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			public void WriteLicenseFile (string e)
			{
				byte[] exported;
				byte[] combined;
				CompressionStream compression;
				LicenseRecord record;
				MemoryStream stream;
				StreamWriter writer;
				AesFileCipher cipher;
				byte[] encrypted;
				FileStream file;
				byte[] plain;
				FileStream plainFile;

				if (!IsEnabled)
				{
					plain = ExportDefault ();
					plainFile = new FileStream (e, FileMode.Create, FileAccess.ReadWrite);
					WriteBytes (plainFile, plain, 0, plain.Length);
					CloseStream (plainFile);
					return;
				}

				exported = ExportDefault ();
				// Derived from the CachedKey node value and the exported bytes, and stored as its
				// own section next to them.
				combined = (byte[])CombineNodes (GetNodeValue (CachedKey), exported);
				compression = new CompressionStream ();
				record = new LicenseRecord (StringTable.ResourceStrings.f2ZLu9HUqh(20000));
				SaveSectionValues (record, StringTable.ResourceStrings.f2ZLu9HUqh(20048), EncodeBase64 (exported), "");
				SaveSectionValues (record, StringTable.ResourceStrings.f2ZLu9HUqh(20078), EncodeBase64 (combined), "");
				AddEntry (ReadWriterBuffer (compression), record);
				stream = new MemoryStream ();
				writer = new StreamWriter (stream);
				WriteTo (compression, writer);
				cipher = new AesFileCipher ();
				encrypted = (byte[])TransformStream (cipher, stream, true);
				// The writer is closed only after TransformStream has consumed the backing stream.
				CloseWriter (writer);
				// FileMode.Create truncates an existing file, so the previous contents are
				// replaced.
				file = new FileStream (e, FileMode.Create, FileAccess.ReadWrite);
				WriteBytes (file, encrypted, 0, encrypted.Length);
				CloseStream (file);
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			public void WriteBuffer (string e)
			{
				byte[] buffer;
				FileStream file;

				buffer = ExportRecords ();
				file = new FileStream (e, FileMode.Create, FileAccess.ReadWrite);
				WriteBytes (file, buffer, 0, buffer.Length);
				CloseStream (file);
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			public string GetRelativePath (string e, string o)
			{
				string r;

				try
				{
					// Two substrings are stripped from o before its directory is compared
					// case-insensitively with e's directory plus a suffix. If no match is found
					// (index below zero), o is returned as given.
					if (FindIndex (ToUpperText (GetParentDirectory (ReplaceText (ReplaceText (o, StringTable.ResourceStrings.f2ZLu9HUqh(20116), ""), StringTable.ResourceStrings.f2ZLu9HUqh(20122), ""))), ToUpperText (ConcatPair (GetParentDirectory (e), StringTable.ResourceStrings.f2ZLu9HUqh(20128)))) < 0)
					{
						r = o;
					}
					else
					{
						// Drops the prefix whose length equals e's directory and trims
						// backslashes. For example, if that directory is C:\proj and o is
						// C:\proj\bin\x.dll, the result is bin\x.dll.
						r = (string)TrimChars (SubstringFrom (o, GetTextLength (GetParentDirectory (e))), new char[1]
						{
							'\\'
						});
					}
				}
				catch
				{
					// Any exception along the way falls back to returning o unchanged.
					r = o;
				}
				return r;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			public string CombinePath (string e, string o)
			{
				string r;

				try
				{
					// Values starting with '<' are returned as they are and never joined to a
					// directory.
					if (o != null && GetTextLength (o) > 0 && GetCharAt (o, 0) == '<')
					{
						r = o;
					}
					else if (IsRootedPath (ReplaceText (ReplaceText (o, StringTable.ResourceStrings.f2ZLu9HUqh(20134), ""), StringTable.ResourceStrings.f2ZLu9HUqh(20140), "")))
					{
						r = o;
					}
					else
					{
						// A non-rooted path is joined to e's parent directory with a single
						// backslash.
						r = (string)ConcatObjects (GetParentDirectory (e), '\\', o);
					}
				}
				catch
				{
					r = o;
				}
				return r;
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			public void RebaseFields (string e, bool o)
			{
				string clientId;
				string headerPath;
				string companyName;
				string outputPath;
				string keyPath;
				string basePath;
				byte[] buffer;
				FileStream file;

				clientId = (string)ClientId;
				headerPath = (string)HeaderPath;
				companyName = (string)CompanyName;
				outputPath = (string)OutputPath;
				keyPath = (string)KeyPath;
				// BasePath is trimmed before it is saved, so the restored value is the trimmed
				// one.
				BasePath = TrimText (BasePath);
				basePath = (string)BasePath;

				// Empty fields are skipped; each non-empty one is made relative to e.
				if (GetTextLength (ClientId) > 0)
				{
					ClientId = GetRelativePath (e, (string)ClientId);
				}
				if (GetTextLength (HeaderPath) > 0)
				{
					HeaderPath = GetRelativePath (e, (string)HeaderPath);
				}
				if (GetTextLength (CompanyName) > 0)
				{
					CompanyName = GetRelativePath (e, (string)CompanyName);
				}
				if (GetTextLength (OutputPath) > 0)
				{
					OutputPath = GetRelativePath (e, (string)OutputPath);
				}
				if (GetTextLength (BasePath) > 0)
				{
					BasePath = GetRelativePath (e, (string)BasePath);
				}
				if (GetTextLength (KeyPath) > 0)
				{
					KeyPath = GetRelativePath (e, (string)KeyPath);
				}

				// o chooses between writing the exported records and appending a text report to e.
				if (o)
				{
					buffer = ExportRecords ();
					file = new FileStream (e, FileMode.Create, FileAccess.ReadWrite);
					WriteBytes (file, buffer, 0, buffer.Length);
					CloseStream (file);
				}
				else
				{
					AppendText (BuildReport (false, false), e);
				}

				// Restores the originals so the in-memory state keeps its absolute paths after the
				// write.
				ClientId = clientId;
				HeaderPath = headerPath;
				KeyPath = keyPath;
				BasePath = basePath;
				CompanyName = companyName;
				OutputPath = outputPath;
			}
		}
	}
}
