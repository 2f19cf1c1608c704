namespace App.Cryptography
{
	using System;
	using System.IO;
	using System.Runtime.CompilerServices;
	using System.Security.Cryptography;
	using Native.Interop;

	internal sealed partial class AesCipher
	{

		#region Fields (30) 

		private object PrimaryKey = "";
		private object SecondaryKey = "";
		private object PrimaryIv = "";
		private object SecondaryIv = "";
		private static object CachedValue1;
		private static bool CachedLoaded1;
		private static object CachedValue2;
		private static bool CachedLoaded2;
		private static object CachedValue3;
		private static bool CachedLoaded3;
		private static object CachedValue4;
		private static bool CachedLoaded4;
		private static object CachedValue5;
		private static bool CachedLoaded5;
		private static object CachedValue6;
		private static bool CachedLoaded6;
		private static object CachedValue7;
		private static bool CachedLoaded7;
		private static object CachedValue8;
		private static bool CachedLoaded8;
		private static object CachedValue9;
		private static bool CachedLoaded9;
		private static object CachedValue10;
		private static bool CachedLoaded10;
		private static object CachedValue11;
		private static bool CachedLoaded11;
		private static object CachedValue12;
		private static bool CachedLoaded12;
		private static object CachedValue13;
		private static bool CachedLoaded13;
		#endregion Fields 

		#region Constructors (1) 

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AesCipher()
		{
			PrimaryKey = IntegrityGuard.DecodeStringTable(4468);
			PrimaryIv = IntegrityGuard.DecodeStringTable(4536);
			SecondaryKey = IntegrityGuard.DecodeStringTable(4572);
			SecondaryIv = IntegrityGuard.DecodeStringTable(4640);
		}
		#endregion Constructors 

		#region Methods (11) 

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void VerifySettings()
		{
			string value = IntegrityGuard.DecodeStringTable(4410);
			if (value.Length == 12)
			{
				value = (string)HWdC28YcFGOEWKRb8gJ(value, IntegrityGuard.DecodeStringTable(4462));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] EncryptFileToBytes(string path, bool useSecondary)
		{
			FileStream file = default;
			byte[] content = default;
			MemoryStream buffer = default;
			file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
			content = new byte[file.Length];
			file.Read(content, 0, content.Length);
			buffer = new MemoryStream();
			buffer.Write(content, 0, content.Length);
			file.Close();
			return EncryptStream(buffer, useSecondary);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EncryptFile(string text, string path)
		{
			byte[] plain = default;
			System.IO.MemoryStream buffer = default;
			byte[] encrypted = default;
			FileStream file = default;
			plain = (byte[])rLYEDwYtva6h3eEMPsl(lRsNheY8LHEkGwodtjL(), text);
			buffer = new MemoryStream();
			buffer.Write(plain, 0, plain.Length);
			encrypted = EncryptStream(buffer, true);
			KS64JNYuhd3I1TWE1g8(VI7Fa2YT5L4XMJLSSSe(path));
			file = new FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
			file.Write(encrypted, 0, encrypted.Length);
			file.Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string DecryptFileToString(string path)
		{
			FileStream file = new FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
			byte[] content = new byte[file.Length];
			file.Read(content, 0, content.Length);
			file.Close();
			MemoryStream buffer = new MemoryStream();
			buffer.Write(content, 0, content.Length);
			byte[] decrypted = DecryptStream(buffer, true);
			return (string)h1h5w1Y1wabwk83eRZC(lRsNheY8LHEkGwodtjL(), decrypted, 0, decrypted.Length);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] DecryptFileWithKey(string path, byte[] key)
		{
			FileStream file = default;
			byte[] content = default;
			file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
			content = new byte[file.Length];
			file.Read(content, 0, content.Length);
			file.Close();
			return EncryptBytes(content, key);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] EncryptStream(MemoryStream input, bool useSecondary)
		{
			int stage = 0;
			string keyText = default;
			string ivText = default;
			byte[] key = default;
			int keyIndex = 0;
			byte[] iv = default;
			int ivIndex = 0;
			System.Security.Cryptography.RijndaelManaged rijndael = default;
			System.Security.Cryptography.ICryptoTransform transform = default;
			MemoryStream output = default;
			System.Security.Cryptography.CryptoStream cryptoStream = default;
			byte[] data = default;
			byte[] encrypted = default;
			byte[] result = default;
			try
			{
				keyText = (string)PrimaryKey;
				ivText = (string)PrimaryIv;
				if (useSecondary)
				{
					keyText = (string)SecondaryKey;
					ivText = (string)SecondaryIv;
				}
				key = new byte[keyText.Length];
				for (keyIndex = 0; keyIndex < keyText.Length; keyIndex++)
				{
					key[keyIndex] = Convert.ToByte(keyText[keyIndex]);
				}
				iv = new byte[ivText.Length];
				for (ivIndex = 0; ivIndex < ivText.Length; ivIndex++)
				{
					iv[ivIndex] = Convert.ToByte(ivText[ivIndex]);
				}
				rijndael = new System.Security.Cryptography.RijndaelManaged();
				rijndael.Mode = System.Security.Cryptography.CipherMode.CBC;
				transform = rijndael.CreateEncryptor(key, iv);
				output = new MemoryStream();
				cryptoStream = new System.Security.Cryptography.CryptoStream(output, transform, System.Security.Cryptography.CryptoStreamMode.Write);
				data = input.ToArray();
				cryptoStream.Write(data, 0, data.Length);
				cryptoStream.FlushFinalBlock();
				encrypted = output.ToArray();
				output.Close();
				cryptoStream.Close();
				result = encrypted;
			}
			catch (Exception ex)
			{
				try
				{
					AU0LykYRyFOh367SVGd(zlglsPY0rEPrdaVKA7M(IntegrityGuard.DecodeStringTable(4676), stage.ToString(), IntegrityGuard.DecodeStringTable(4714), ex.ToString()));
				}
				catch
				{
				}
				return new byte[1];
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] EncryptBytesWithKey(byte[] data, byte[] iv, byte[] key)
		{
			int stage = 0;
			byte[] ivBytes = default;
			byte[] keyBytes = default;
			System.Security.Cryptography.RijndaelManaged rijndael = default;
			System.Security.Cryptography.ICryptoTransform transform = default;
			MemoryStream output = default;
			System.Security.Cryptography.CryptoStream cryptoStream = default;
			byte[] plain = default;
			byte[] encrypted = default;
			byte[] result = default;
			try
			{
				ivBytes = iv;
				keyBytes = key;
				rijndael = new System.Security.Cryptography.RijndaelManaged();
				rijndael.Mode = System.Security.Cryptography.CipherMode.CBC;
				transform = rijndael.CreateEncryptor(keyBytes, ivBytes);
				output = new MemoryStream();
				cryptoStream = new System.Security.Cryptography.CryptoStream(output, transform, System.Security.Cryptography.CryptoStreamMode.Write);
				plain = data;
				cryptoStream.Write(plain, 0, plain.Length);
				cryptoStream.FlushFinalBlock();
				encrypted = output.ToArray();
				output.Close();
				cryptoStream.Close();
				result = encrypted;
			}
			catch (Exception ex)
			{
				try
				{
					AU0LykYRyFOh367SVGd(zlglsPY0rEPrdaVKA7M(IntegrityGuard.DecodeStringTable(4720), stage.ToString(), IntegrityGuard.DecodeStringTable(4758), ex.ToString()));
				}
				catch
				{
				}
				return new byte[1];
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] EncryptBytes(byte[] data, bool useSecondary)
		{
			int stage = 0;
			string keyText = default;
			string ivText = default;
			byte[] key = default;
			int keyIndex = 0;
			byte[] iv = default;
			int ivIndex = 0;
			System.Security.Cryptography.RijndaelManaged rijndael = default;
			System.Security.Cryptography.ICryptoTransform transform = default;
			MemoryStream output = default;
			System.Security.Cryptography.CryptoStream cryptoStream = default;
			byte[] plain = default;
			byte[] encrypted = default;
			byte[] result = default;
			try
			{
				keyText = (string)PrimaryKey;
				ivText = (string)PrimaryIv;
				if (useSecondary)
				{
					keyText = (string)SecondaryKey;
					ivText = (string)SecondaryIv;
				}
				key = new byte[keyText.Length];
				for (keyIndex = 0; keyIndex < keyText.Length; keyIndex++)
				{
					key[keyIndex] = Convert.ToByte(keyText[keyIndex]);
				}
				iv = new byte[ivText.Length];
				for (ivIndex = 0; ivIndex < ivText.Length; ivIndex++)
				{
					iv[ivIndex] = Convert.ToByte(ivText[ivIndex]);
				}
				rijndael = new System.Security.Cryptography.RijndaelManaged();
				rijndael.Mode = System.Security.Cryptography.CipherMode.CBC;
				transform = rijndael.CreateEncryptor(key, iv);
				output = new MemoryStream();
				cryptoStream = new System.Security.Cryptography.CryptoStream(output, transform, System.Security.Cryptography.CryptoStreamMode.Write);
				plain = data;
				cryptoStream.Write(plain, 0, plain.Length);
				cryptoStream.FlushFinalBlock();
				encrypted = output.ToArray();
				output.Close();
				cryptoStream.Close();
				result = encrypted;
			}
			catch (Exception ex)
			{
				try
				{
					AU0LykYRyFOh367SVGd(zlglsPY0rEPrdaVKA7M(IntegrityGuard.DecodeStringTable(4764), stage.ToString(), IntegrityGuard.DecodeStringTable(4802), ex.ToString()));
				}
				catch
				{
				}
				return new byte[1];
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] EncryptStreamWithKey(MemoryStream input, byte[] key, bool useSecondary)
		{
			int stage = 0;
			string ivText = default;
			byte[] keyBytes = default;
			byte[] iv = default;
			int ivIndex = 0;
			System.Security.Cryptography.RijndaelManaged rijndael = default;
			System.Security.Cryptography.ICryptoTransform transform = default;
			MemoryStream output = default;
			System.Security.Cryptography.CryptoStream cryptoStream = default;
			byte[] data = default;
			byte[] encrypted = default;
			byte[] result = default;
			try
			{
				ivText = (string)PrimaryIv;
				if (useSecondary)
				{
					ivText = (string)SecondaryIv;
				}
				keyBytes = key;
				iv = new byte[ivText.Length];
				for (ivIndex = 0; ivIndex < ivText.Length; ivIndex++)
				{
					iv[ivIndex] = Convert.ToByte(ivText[ivIndex]);
				}
				rijndael = new System.Security.Cryptography.RijndaelManaged();
				rijndael.Mode = System.Security.Cryptography.CipherMode.CBC;
				transform = rijndael.CreateEncryptor(keyBytes, iv);
				output = new MemoryStream();
				cryptoStream = new System.Security.Cryptography.CryptoStream(output, transform, System.Security.Cryptography.CryptoStreamMode.Write);
				data = input.ToArray();
				cryptoStream.Write(data, 0, data.Length);
				cryptoStream.FlushFinalBlock();
				encrypted = output.ToArray();
				output.Close();
				cryptoStream.Close();
				result = encrypted;
			}
			catch (Exception ex)
			{
				try
				{
					AU0LykYRyFOh367SVGd(zlglsPY0rEPrdaVKA7M(IntegrityGuard.DecodeStringTable(4808), stage.ToString(), IntegrityGuard.DecodeStringTable(4846), ex.ToString()));
				}
				catch
				{
				}
				return new byte[1];
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] DecryptFileToBytes(string path, bool useSecondary)
		{
			FileStream file = default;
			byte[] content = default;
			file = new FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
			content = new byte[file.Length];
			file.Read(content, 0, content.Length);
			MemoryStream buffer = new MemoryStream();
			buffer.Write(content, 0, content.Length);
			file.Close();
			return DecryptStream(buffer, useSecondary);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] DecryptStream(MemoryStream input, bool useSecondary)
		{
			try
			{
				string keyText = (string)PrimaryKey;
				string ivText = (string)PrimaryIv;
				if (useSecondary)
				{
					keyText = (string)SecondaryKey;
					ivText = (string)SecondaryIv;
				}
				byte[] key = new byte[keyText.Length];
				for (int keyIndex = 0; keyIndex < keyText.Length; keyIndex++)
				{
					key[keyIndex] = Convert.ToByte(keyText[keyIndex]);
				}
				byte[] iv = new byte[ivText.Length];
				for (int ivIndex = 0; ivIndex < ivText.Length; ivIndex++)
				{
					iv[ivIndex] = Convert.ToByte(ivText[ivIndex]);
				}
				System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged();
				rijndael.Mode = System.Security.Cryptography.CipherMode.CBC;
				System.Security.Cryptography.ICryptoTransform transform = rijndael.CreateDecryptor(key, iv);
				MemoryStream output = new MemoryStream();
				System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(output, transform, System.Security.Cryptography.CryptoStreamMode.Write);
				byte[] data = input.ToArray();
				cryptoStream.Write(data, 0, data.Length);
				cryptoStream.FlushFinalBlock();
				byte[] decrypted = output.ToArray();
				output.Close();
				cryptoStream.Close();
				byte[] result = decrypted;
				return result;
			}
			catch
			{
				byte[] failed = new byte[1];
				return failed;
			}
		}

		#endregion Methods 
	}	// class AesCipher
}	// namespace App.Cryptography
