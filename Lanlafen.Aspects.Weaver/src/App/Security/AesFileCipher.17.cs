/*
 * LicenseState fills its fields from encoded bytes or files. Each entry point runs the input
 * through ReverseTransformStream on a new AesFileCipher, copies the resulting bytes into a rewound
 * MemoryStream, wraps that in a CompressionStream and passes it to ReadLicense or ReadLicense2.
 * The file-based loaders then pass each non-empty path field through CombinePath together with the
 * source file's path. ProcessChunk also has a signed mode: it pulls a payload and a signature out
 * of the decoded record, checks them against the owner's CachedKey, and loads the payload only if
 * that check succeeds. When the guarded wrappers catch any exception, they release CachedKey and
 * replace it with a new KeyStore.
 */
namespace App.Security
{
	internal sealed partial class AesFileCipher
	{
		internal sealed partial class LicenseState
		{
			/// <summary>
			/// Decodes an in-memory blob and loads fields from it through ReadLicense. Path fields
			/// are left exactly as read, unlike in CompressFile and ApplyPaths.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void CompressBytes2(byte[] data)
			{
				System.IO.MemoryStream input = new System.IO.MemoryStream();
				WriteBytes(input, data, 0, data.Length);
				AesFileCipher cipher = new AesFileCipher();
				byte[] plain = (byte[])ReverseTransformStream(cipher, input, true);
				// The capacity equals plain.Length, so the copy fits without the stream growing.
				// The second rewind puts the reader back at the first decoded byte before the
				// CompressionStream wraps the buffer.
				System.IO.MemoryStream buffer = new System.IO.MemoryStream(plain.Length);
				SetStreamPosition(buffer, 0L);
				WriteBytes(buffer, plain, 0, plain.Length);
				SetStreamPosition(buffer, 0L);
				AesFileCipher.CompressionStream stream = new AesFileCipher.CompressionStream(buffer);
				CloseStream(buffer);
				ReadLicense(stream);
			}

			/// <summary>
			/// Reads the whole file into a single array, decodes and loads it the same way
			/// CompressBytes2 does, and then rewrites the path fields using this file's path.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void CompressFile(string path)
			{
				System.IO.FileStream file = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				SetStreamPosition(file, 0L);
				// The array is sized from the stream length. An empty file gives an empty array,
				// which still goes through ReverseTransformStream.
				byte[] raw = new byte[GetStreamLength(file)];
				ReadBytes3(file, raw, 0, raw.Length);
				CloseStream(file);
				byte[] content = raw;
				System.IO.MemoryStream input = new System.IO.MemoryStream();
				WriteBytes(input, content, 0, content.Length);
				AesFileCipher cipher = new AesFileCipher();
				byte[] plain = (byte[])ReverseTransformStream(cipher, input, true);
				System.IO.MemoryStream buffer = new System.IO.MemoryStream(plain.Length);
				SetStreamPosition(buffer, 0L);
				WriteBytes(buffer, plain, 0, plain.Length);
				SetStreamPosition(buffer, 0L);
				AesFileCipher.CompressionStream stream = new AesFileCipher.CompressionStream(buffer);
				CloseStream(buffer);
				ReadLicense(stream);
				// Each of the six fields is rewritten only when GetTextLength reports at least one
				// character, so empty fields are never passed to CombinePath.
				if (GetTextLength(ClientId) > 0)
				{
					ClientId = CombinePath(path, (string)ClientId);
				}
				if (GetTextLength(HeaderPath) > 0)
				{
					HeaderPath = CombinePath(path, (string)HeaderPath);
				}
				if (GetTextLength(CompanyName) > 0)
				{
					CompanyName = CombinePath(path, (string)CompanyName);
				}
				if (GetTextLength(OutputPath) > 0)
				{
					OutputPath = CombinePath(path, (string)OutputPath);
				}
				if (GetTextLength(KeyPath) > 0)
				{
					KeyPath = CombinePath(path, (string)KeyPath);
				}
				if (GetTextLength(BasePath) > 0)
				{
					BasePath = CombinePath(path, (string)BasePath);
				}
			}

			/// <summary>
			/// Follows the same pipeline as CompressBytes2. Both local aliases refer to the same
			/// array as data.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void EncodeBytes(byte[] data)
			{
				byte[] source = data;
				byte[] content = source;
				System.IO.MemoryStream input = new System.IO.MemoryStream();
				WriteBytes(input, content, 0, content.Length);
				AesFileCipher cipher = new AesFileCipher();
				byte[] plain = (byte[])ReverseTransformStream(cipher, input, true);
				System.IO.MemoryStream buffer = new System.IO.MemoryStream(plain.Length);
				SetStreamPosition(buffer, 0L);
				WriteBytes(buffer, plain, 0, plain.Length);
				SetStreamPosition(buffer, 0L);
				AesFileCipher.CompressionStream stream = new AesFileCipher.CompressionStream(buffer);
				CloseStream(buffer);
				ReadLicense(stream);
			}

			/// <summary>
			/// verify selects one of two modes. With true, the decoded bytes are treated as a
			/// signed envelope. With false, they are loaded directly through ReadLicense2.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void ProcessChunk(byte[] data, bool verify, AesFileCipher.LicenseState owner)
			{
				if (verify)
				{
					System.IO.MemoryStream input = new System.IO.MemoryStream();
					WriteBytes(input, data, 0, data.Length);
					AesFileCipher cipher = new AesFileCipher();
					byte[] plain = (byte[])ReverseTransformStream(cipher, input, true);
					System.IO.MemoryStream buffer = new System.IO.MemoryStream(plain.Length);
					SetStreamPosition(buffer, 0L);
					WriteBytes(buffer, plain, 0, plain.Length);
					SetStreamPosition(buffer, 0L);
					AesFileCipher.CompressionStream stream = new AesFileCipher.CompressionStream(buffer);
					CloseStream(buffer);
					// The decoded stream is read through ReadWriterBuffer, and an entry is looked
					// up by a table string. Two of that entry's values are then Base64-decoded
					// into payload and signature.
					AesFileCipher.LicenseRecord record = (AesFileCipher.LicenseRecord)FindEntry(ReadWriterBuffer(stream), ResourceLookup.MessageTable.GetString(31710));
					byte[] payload = (byte[])DecodeBase64(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(31758)));
					byte[] signature = (byte[])DecodeBase64(LoadSectionValue(record, ResourceLookup.MessageTable.GetString(31788)));
					// The check uses the owner's CachedKey, but a failed check resets this
					// instance's CachedKey. When owner is this same object, both refer to one key.
					// On success, the payload is loaded by a recursive call with verify false, so
					// the recursion goes only one level deep.
					if (CompareNodes(GetNodeValue(owner.CachedKey), payload, signature))
					{
						ProcessChunk(payload, false, owner);
					}
					else
					{
						// Any key value currently held is passed to ReleaseKey before the KeyStore
						// is replaced.
						if (CachedKey != null && GetNodeValue(CachedKey) != null)
						{
							ReleaseKey(GetNodeValue(CachedKey));
						}
						CachedKey = new AesFileCipher.KeyStore();
					}
					// IsEnabled is set to verify after either branch. Trace with verify true on
					// success: the inner call sets IsEnabled to false, then this line sets it to
					// true, so it ends true.
					IsEnabled = verify;
					return;
				}
				// Unsigned mode: the bytes are decoded exactly as in the other loaders, but loaded
				// through ReadLicense2 instead of ReadLicense.
				System.IO.MemoryStream rawInput = new System.IO.MemoryStream();
				WriteBytes(rawInput, data, 0, data.Length);
				AesFileCipher rawCipher = new AesFileCipher();
				byte[] rawPlain = (byte[])ReverseTransformStream(rawCipher, rawInput, true);
				System.IO.MemoryStream rawBuffer = new System.IO.MemoryStream(rawPlain.Length);
				SetStreamPosition(rawBuffer, 0L);
				WriteBytes(rawBuffer, rawPlain, 0, rawPlain.Length);
				SetStreamPosition(rawBuffer, 0L);
				AesFileCipher.CompressionStream rawStream = new AesFileCipher.CompressionStream(rawBuffer);
				CloseStream(rawBuffer);
				ReadLicense2(rawStream);
				IsEnabled = verify;
			}

			/// <summary>
			/// Returns the CompressionStream without closing its MemoryStream, so the caller owns
			/// both. Unlike the loaders, this method changes no fields.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public AesFileCipher.CompressionStream DecodeStream(byte[] data)
			{
				System.IO.MemoryStream input = new System.IO.MemoryStream();
				WriteBytes(input, data, 0, data.Length);
				AesFileCipher cipher = new AesFileCipher();
				byte[] plain = (byte[])ReverseTransformStream(cipher, input, true);
				System.IO.MemoryStream buffer = new System.IO.MemoryStream(plain.Length);
				SetStreamPosition(buffer, 0L);
				WriteBytes(buffer, plain, 0, plain.Length);
				SetStreamPosition(buffer, 0L);
				AesFileCipher.CompressionStream stream = new AesFileCipher.CompressionStream(buffer);
				return stream;
			}

			/// <summary>
			/// Any exception, from opening the file through verification and loading, is swallowed
			/// and leaves this instance holding a new KeyStore. The catch block itself does not
			/// change IsEnabled.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void ProcessFile(string path, bool verify, AesFileCipher.LicenseState owner)
			{
				byte[] content = default(byte[]);
				try
				{
					System.IO.FileStream file = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
					SetStreamPosition(file, 0L);
					content = new byte[GetStreamLength(file)];
					ReadBytes3(file, content, 0, content.Length);
					CloseStream(file);
					ProcessChunk(content, verify, owner);
				}
				catch
				{
					if (CachedKey != null && GetNodeValue(CachedKey) != null) {
						ReleaseKey(GetNodeValue(CachedKey));
					}
					CachedKey = new AesFileCipher.KeyStore();
				}
			}

			/// <summary>
			/// Applies the same catch-and-reset guard as ProcessFile, but to bytes that are already
			/// in memory.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void TryProcessChunk(byte[] data, bool verify, AesFileCipher.LicenseState owner)
			{
				try
				{
					ProcessChunk(data, verify, owner);
				}
				catch
				{
					if (CachedKey != null && GetNodeValue(CachedKey) != null) {
						ReleaseKey(GetNodeValue(CachedKey));
					}
					CachedKey = new AesFileCipher.KeyStore();
				}
			}

			/// <summary>
			/// Reads the whole file and returns the stream produced by DecodeStream. The file is
			/// closed before decoding starts.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public AesFileCipher.CompressionStream DecodeFile(string path)
			{
				System.IO.FileStream file = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				SetStreamPosition(file, 0L);
				byte[] content = new byte[GetStreamLength(file)];
				ReadBytes3(file, content, 0, content.Length);
				CloseStream(file);
				return DecodeStream(content);
			}

			/// <summary>
			/// Passes the path directly to the CompressionStream constructor, with no
			/// ReverseTransformStream step. It then applies the same six-field rewrite as
			/// CompressFile.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void ApplyPaths(string path)
			{
				ReadLicense(new AesFileCipher.CompressionStream(path));
				if (GetTextLength(ClientId) > 0)
				{
					ClientId = CombinePath(path, (string)ClientId);
				}
				if (GetTextLength(HeaderPath) > 0)
				{
					HeaderPath = CombinePath(path, (string)HeaderPath);
				}
				if (GetTextLength(CompanyName) > 0)
				{
					CompanyName = CombinePath(path, (string)CompanyName);
				}
				if (GetTextLength(OutputPath) > 0)
				{
					OutputPath = CombinePath(path, (string)OutputPath);
				}
				if (GetTextLength(KeyPath) > 0)
				{
					KeyPath = CombinePath(path, (string)KeyPath);
				}
				if (GetTextLength(BasePath) > 0)
				{
					BasePath = CombinePath(path, (string)BasePath);
				}
			}

			/// <summary>
			/// Only forwards to Bootstrap.Initializer.WarmUp.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void InitializeCore() {
				Bootstrap.Initializer.WarmUp();
			}

			/// <summary>
			/// Returns local time rather than UTC, so the value follows the machine's time zone and
			/// daylight-saving setting.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static System.DateTime CurrentTime()
			{
				return System.DateTime.Now;
			}

			/// <summary>
			/// Always returns Color.White.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static System.Drawing.Color DefaultColor() { return System.Drawing.Color.White; }
		}
	}
}
