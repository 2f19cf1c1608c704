/*
 * Wraps AES in CBC mode (RijndaelManaged) around files, strings and byte buffers, using key and IV
 * text that the constructor loads from StringLookup.LiteralTable. The file helpers read a whole
 * file into a byte array, sometimes copy it into a MemoryStream, and pass it to one of the core
 * routines. EncryptStream, EncryptBuffer, EncryptStreamWithIv and EncryptBytesWithIv differ only
 * in where they get the key and IV. A bool argument chooses the alternate key and IV text over the
 * default pair. The core routines never throw to their caller: on any failure they show a message
 * box and return a one-byte array.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Management;
using System.Security.Principal;
using System.Net.NetworkInformation;


namespace Checksums {
	internal sealed partial class AesCodec {
		/// <summary>
		/// Key and IV text are stored as object and cast to String at each use, so a value that is
		/// not a string makes the cast throw inside the routine's try block, and the routine
		/// returns the one-byte failure result.
		/// </summary>
		object defaultKey;
		object altKeyText;
		object defaultIv;
		object altIvText;
		static object cachedValue01;
		static bool cachedValueReady01;
		static object boardSerialCache;
		static bool boardSerialLoaded;
		static object cachedValue03;
		static bool cachedValueReady03;
		static object cachedValue04;
		static bool cachedValueReady04;
		static object cachedValue05;
		static bool cachedValueReady05;
		static object cachedValue06;
		static bool cachedValueReady06;
		static object cachedValue07;
		static bool cachedValueReady07;
		static object cachedValue08;
		static bool cachedValueReady08;
		static object cachedValue09;
		static bool cachedValueReady09;
		static object cachedValue10;
		static bool cachedValueReady10;
		static object cachedValue11;
		static bool cachedValueReady11;
		static object cachedValue12;
		static bool cachedValueReady12;
		static object cachedValue13;
		static bool cachedValueReady13;

		/// <summary>
		/// Loads table entry 4370 and, when it is exactly 12 characters long, appends entry 4422 to
		/// it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void VerifyStoredValue()
		{
			string storedValue = StringLookup.LiteralTable.GetString(4370);
			if(storedValue.Length == 12)
			{
				storedValue = string.Concat(storedValue, StringLookup.LiteralTable.GetString(4422));
			}
		}

		#region "Constructor"
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AesCodec()
		{
			// All four strings are fetched once per instance, so every encrypt call on the same
			// instance uses the same key and IV material.
			defaultKey=StringLookup.LiteralTable.GetString(4428);
			defaultIv=StringLookup.LiteralTable.GetString(4496);
			altKeyText=StringLookup.LiteralTable.GetString(4532);
			altIvText=StringLookup.LiteralTable.GetString(4600);
		}

		#endregion
		/** @brief Reads a file and encrypts its contents. */
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] EncryptFileToBytes(String path, bool keyOrKeypath)
		{
			// Reads the whole file into memory, copies it into a MemoryStream and encrypts it with
			// EncryptStream; keyOrKeypath is passed on unchanged as the key/IV selector.
			FileStream inputStream=null;
			byte[] outputBytes=null;

			inputStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);

			outputBytes = new byte[inputStream.Length];
			inputStream.Read(outputBytes, 0, outputBytes.Length);


			MemoryStream newMemoryStream;
			newMemoryStream = new MemoryStream();
			newMemoryStream.Write(outputBytes, 0, outputBytes.Length);
			inputStream.Close();
			return EncryptStream(newMemoryStream, keyOrKeypath);
		}

		/** @brief Encrypts a text and writes the result to a file. */

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EncryptFileToFile(string inputText, string outputPath)
		{
			byte[] tempByte, restByteTohexToString;
			FileStream outputStream=null;
			MemoryStream filesMemStream;

			// The text is encoded as UTF-8 and encrypted with the alternate key and IV, because
			// true is passed to EncryptStream.
			tempByte = Encoding.UTF8.GetBytes(inputText);

			filesMemStream = new MemoryStream();

			filesMemStream.Write(tempByte, 0, tempByte.Length);
			restByteTohexToString = EncryptStream(filesMemStream, true);

			// For a bare file name GetDirectoryName returns an empty string, so the directory step
			// is skipped and the file is written to the current directory.
			string outputDirectory = Path.GetDirectoryName(outputPath);
			if(!string.IsNullOrEmpty(outputDirectory))
			{
				Directory.CreateDirectory(outputDirectory);
			}
			// FileMode.Create truncates an existing file, so the ciphertext replaces any earlier
			// contents.
			outputStream = new FileStream(outputPath, FileMode.Create, FileAccess.ReadWrite);
			outputStream.Write(restByteTohexToString, 0, restByteTohexToString.Length);

			outputStream.Close();
		}//EncryptFileToFile


		/** @brief Reads a file, transforms its contents and returns them as text. */
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string EncryptFileToString(string inPath)
		{
			FileStream inputStream=null;
			byte[] outputBytes=null;
			MemoryStream newMemoryStream;

			// Despite its name, this method sends the file bytes to DecryptToBytes with the
			// alternate selector and decodes the result as UTF-8 text.
			inputStream = new FileStream(inPath, FileMode.Open, FileAccess.Read);
			outputBytes = new byte[inputStream.Length];
			inputStream.Read(outputBytes, 0, outputBytes.Length);

			inputStream.Close();

			newMemoryStream = new MemoryStream();
			newMemoryStream.Write(outputBytes, 0, outputBytes.Length);
			byte[] restByteTohexToString = DecryptToBytes(newMemoryStream, true);

			return Encoding.UTF8.GetString(restByteTohexToString, 0, restByteTohexToString.Length);
		}


		/** @brief Reads a file and encrypts its contents with the given data. */
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] TransformFileBytes(String path, byte[] appData)
		{
			FileStream inputStream=null;
			byte[] outputBytes=null;

			// The raw file bytes go directly to EncryptBytes together with appData, without being
			// copied into a MemoryStream.
			inputStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
			outputBytes = new byte[inputStream.Length];
			inputStream.Read(outputBytes, 0, outputBytes.Length);

			inputStream.Close();

			return EncryptBytes(outputBytes, appData);
		}

		/** @brief Encrypts a memory stream with the built-in key and IV. */
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] EncryptStream(MemoryStream resultOfGUI, bool keyIv)
		{
			int memoryStreamObjects=0;
			try {
				String keyString, ivString;
				byte[] keyByteArray;
				byte[] ivByteArray;
				// The default pair is chosen first and replaced by the alternate pair only when
				// keyIv is true.
				keyString = (String)defaultKey;
				ivString = (String)defaultIv;

				if(keyIv) {
					keyString = (String)altKeyText;
					ivString = (String)altIvText;
				}
				// Each character becomes one byte, so a 32-character key string gives a 256-bit
				// key. Convert.ToByte throws for characters above 255. RijndaelManaged accepts
				// only 16-, 24- or 32-byte keys and a 16-byte IV, so any other length ends in the
				// failure path.
				keyByteArray = new byte[keyString.Length];
				for (int i = 0; i < keyString.Length;i++ )
				{
					keyByteArray[i] = Convert.ToByte(keyString[i]);
				}
				ivByteArray = new byte[ivString.Length];
				for (int i = 0; i < ivString.Length; i++)
				{
					ivByteArray[i] = Convert.ToByte(ivString[i]);
				}

				RijndaelManaged myManag = new RijndaelManaged();
				myManag.Mode = CipherMode.CBC;
				ICryptoTransform x = myManag.CreateEncryptor(keyByteArray, ivByteArray);

				MemoryStream stream;
				CryptoStream cryptoS;
				stream = new MemoryStream();
				cryptoS = new CryptoStream(stream, x, CryptoStreamMode.Write);
				byte[] bytes;

				// ToArray copies the whole buffer whatever its Position, so callers can hand over
				// a stream they have just written to without rewinding it.
				bytes = resultOfGUI.ToArray();
				cryptoS.Write(bytes, 0, bytes.Length);
				// FlushFinalBlock writes the last PKCS7-padded block. Without it the final partial
				// block would be missing from the output. Output length is the input length
				// rounded up to the next multiple of 16: 20 bytes give 32, 32 give 48, and 0 give
				// 16.
				cryptoS.FlushFinalBlock();

				byte[] result;
				result = stream.ToArray();

				stream.Close();
				cryptoS.Close();
				return result;
			}
			catch (Exception ex) {
				try{
					// The message box call has its own empty catch, so a failure to show the
					// dialog is ignored. The block after the catch runs in both cases and returns
					// the one-byte failure result.
					MessageBox.Show(string.Concat(StringLookup.LiteralTable.GetString(4636), memoryStreamObjects.ToString(), StringLookup.LiteralTable.GetString(4674), ex.ToString()));
				}
				catch {}
				{
					// A successful result is always a non-empty multiple of 16 bytes, so this
					// one-byte array can be told apart from real ciphertext.
					return new byte[1];

				}
			}
		}

		/**
		@brief    Encrypts data with the built-in key and IV
		@return	  Byte array of encrypted data
		@param    inputData  byte to be encrypted
		@param    keyIv Selects the alternative key and IV
		*/
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] EncryptBuffer(byte[] inputData, bool keyIv)
		{
			int memoryStreamObjects = 0;
			try{
				String keyString, ivString;
				byte[] keyByteArray;
				byte[] ivByteArray;
				keyString = (String)defaultKey;
				ivString = (String)defaultIv;

				if(keyIv) {
					keyString = (String)altKeyText;
					ivString = (String)altIvText;
				}
				keyByteArray = new byte[keyString.Length];
				for (int i = 0; i < keyString.Length; i++)
				{
					keyByteArray[i] = Convert.ToByte(keyString[i]);
				}
				ivByteArray = new byte[ivString.Length];
				for (int i = 0; i < ivString.Length; i++)
				{
					ivByteArray[i] = Convert.ToByte(ivString[i]);
				}

				RijndaelManaged myManag = new RijndaelManaged();
				myManag.Mode = CipherMode.CBC;
				ICryptoTransform x = myManag.CreateEncryptor(keyByteArray, ivByteArray);

				MemoryStream stream;
				CryptoStream cryptoS;
				stream = new MemoryStream();
				cryptoS = new CryptoStream(stream, x, CryptoStreamMode.Write);
				// Same steps as EncryptStream, except that the caller's array is encrypted
				// directly instead of being copied out of a stream.
				byte[] bytes = inputData;
				cryptoS.Write(bytes, 0, bytes.Length);
				cryptoS.FlushFinalBlock();

				byte[] result = stream.ToArray();

				stream.Close();
				cryptoS.Close();
				return result;
			}
			catch (Exception ex)
			{
				try
				{
					MessageBox.Show(string.Concat(StringLookup.LiteralTable.GetString(4724), memoryStreamObjects.ToString(), StringLookup.LiteralTable.GetString(4762), ex.ToString()));
				}
				catch { }
				{
					return new byte[1];

				}
			}
		}

		/**
		@brief    Encrypts data with the given key and initialization vector
		@return   Byte array of encrypted data
		@param    inputData  byte to be encrypted
		@param    iv Initialization vector for encryption
		@param    key Encryption Key
		*/
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] EncryptBytesWithIv(byte[] inputData, byte[] iv, byte[] key)
		{
			int memoryStreamObjects = 0;
			try{
				// The two local names are swapped, and they are swapped again in the
				// CreateEncryptor call, so the key parameter is used as the AES key and the iv
				// parameter as the IV.
				byte[] keyByteArray = iv;
				byte[] ivByteArray = key;

				RijndaelManaged myManag = new RijndaelManaged();
				myManag.Mode = CipherMode.CBC;
				// Both arrays come from the caller without any length check, so a key or IV of the
				// wrong size throws here and ends in the one-byte failure result.
				ICryptoTransform x = myManag.CreateEncryptor(ivByteArray, keyByteArray);

				MemoryStream stream;
				CryptoStream cryptoS;
				stream = new MemoryStream();
				cryptoS = new CryptoStream(stream, x, CryptoStreamMode.Write);
				byte[] bytes = inputData;
				cryptoS.Write(bytes, 0, bytes.Length);
				cryptoS.FlushFinalBlock();
				byte[] result = stream.ToArray();
				stream.Close();
				cryptoS.Close();
				return result;
			}
			catch (Exception ex)
			{
				try
				{
					MessageBox.Show(string.Concat(StringLookup.LiteralTable.GetString(4680), memoryStreamObjects.ToString(), StringLookup.LiteralTable.GetString(4718), ex.ToString()));
				}
				catch { }
				{
					return new byte[1];
				}
			}
		}


		/** @brief Encrypts a memory stream with the given key and the built-in IV. */
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] EncryptStreamWithIv(MemoryStream resultOfGUI, byte[] key, bool keyIv)
		{
			int memoryStreamObjects = 0;
			try
			{
				String ivString;
				byte[] keyByteArray;
				byte[] ivByteArray;
				// Only the IV comes from the stored text, chosen by keyIv; the key must be
				// supplied by the caller as a 16-, 24- or 32-byte array.
				ivString = (String)defaultIv;

				if(keyIv) {
					ivString = (String)altIvText;
				}

				keyByteArray = key;
				ivByteArray = new byte[ivString.Length];
				for (int i = 0; i < ivString.Length; i++)
				{
					ivByteArray[i] = Convert.ToByte(ivString[i]);
				}

				RijndaelManaged myManag = new RijndaelManaged();
				myManag.Mode = CipherMode.CBC;
				ICryptoTransform x = myManag.CreateEncryptor(keyByteArray, ivByteArray);

				MemoryStream stream;
				CryptoStream cryptoS;
				stream = new MemoryStream();
				cryptoS = new CryptoStream(stream, x, CryptoStreamMode.Write);
				byte[] bytes;

				bytes = resultOfGUI.ToArray();
				cryptoS.Write(bytes, 0, bytes.Length);
				cryptoS.FlushFinalBlock();

				byte[] result = stream.ToArray();

				stream.Close();
				cryptoS.Close();
				return result;
			}
			catch (Exception ex)
			{
				try
				{
					MessageBox.Show(string.Concat(StringLookup.LiteralTable.GetString(4768), memoryStreamObjects.ToString(), StringLookup.LiteralTable.GetString(4806), ex.ToString()));
				}
				catch
				{ }
				{
					return new byte[1];
				}
			}
		}

		/** @brief Reads a file and transforms its contents. */
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] EncryptFileContents(String path, bool bolKeyIv)
		{
			FileStream inputStream = null;
			byte[] outputBytes = null;
			MemoryStream newMemoryStream;

			// Reads the file into a MemoryStream and passes it to DecryptToBytes, forwarding
			// bolKeyIv as the key/IV selector.
			inputStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
			outputBytes = new byte[inputStream.Length];
			inputStream.Read(outputBytes, 0, outputBytes.Length);

			newMemoryStream = new MemoryStream();
			newMemoryStream.Write(outputBytes, 0, outputBytes.Length);
			inputStream.Close();

			return DecryptToBytes(newMemoryStream, bolKeyIv);
		}
	}
}
