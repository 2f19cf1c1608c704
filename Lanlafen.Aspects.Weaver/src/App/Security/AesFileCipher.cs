using System;

namespace App.Security
{
    internal sealed partial class AesFileCipher
    {
        private object keyText;
        private object ivText;
        private object primaryIv;
        private object secondaryIv;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void InitializeSecret()
        {
            string secret = ResourceLookup.MessageTable.GetString(3062);
            if (GetStringLength(secret) == 12)
            {
                secret = (string)ConcatenatePair(secret, ResourceLookup.MessageTable.GetString(3114));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AesFileCipher()
        {
            RunStartupCheck();
            keyText = "";
            ivText = "";
            primaryIv = "";
            secondaryIv = "";
            InitializeObject(this);
            keyText = ResourceLookup.MessageTable.GetString(3120);
            primaryIv = ResourceLookup.MessageTable.GetString(3188);
            ivText = ResourceLookup.MessageTable.GetString(3224);
            secondaryIv = ResourceLookup.MessageTable.GetString(3292);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] EncryptFile(string path, bool useSecondaryKey)
        {
            System.IO.FileStream file = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            byte[] content = new byte[GetStreamLength(file)];
            ReadFromStream(file, content, 0, content.Length);
            System.IO.MemoryStream buffer = new System.IO.MemoryStream();
            WriteToStream(buffer, content, 0, content.Length);
            CloseStream(file);
            return EncryptStream(buffer, useSecondaryKey);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ExtractResourceToFile(string text, string path)
        {
            byte[] textBytes = (byte[])EncodeToBytes(GetUnicodeEncoding(), text);
            System.IO.MemoryStream buffer = new System.IO.MemoryStream();
            WriteToStream(buffer, textBytes, 0, textBytes.Length);
            byte[] encrypted = EncryptStream(buffer, true);
            CreateDirectoryAt(GetDirectoryPath(path));
            System.IO.FileStream file = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
            WriteToStream(file, encrypted, 0, encrypted.Length);
            CloseStream(file);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string DecryptFileToString(string path)
        {
            System.IO.FileStream file = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            byte[] content = new byte[GetStreamLength(file)];
            ReadFromStream(file, content, 0, content.Length);
            CloseStream(file);
            System.IO.MemoryStream buffer = new System.IO.MemoryStream();
            WriteToStream(buffer, content, 0, content.Length);
            byte[] decrypted = DecryptStream(buffer, true);
            return (string)DecodeBytesToString(GetUnicodeEncoding(), decrypted, 0, decrypted.Length);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] ReadFileAndTransform(string path, byte[] key)
        {
            System.IO.FileStream file = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            byte[] content = new byte[GetStreamLength(file)];
            ReadFromStream(file, content, 0, content.Length);
            CloseStream(file);
            return EncryptBytes(content, key);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] EncryptStream(System.IO.MemoryStream stream, bool useSecondaryKey)
        {
            int step = 0;
            try
            {
                string key = (string)keyText;
                string iv = (string)primaryIv;
                if (useSecondaryKey)
                {
                    key = (string)ivText;
                    iv = (string)secondaryIv;
                }
                byte[] keyBytes = new byte[GetStringLength(key)];
                for (int i = 0; i < GetStringLength(key); i++)
                {
                    keyBytes[i] = CharToByte(GetCharAt(key, i));
                }
                byte[] ivBytes = new byte[GetStringLength(iv)];
                for (int i = 0; i < GetStringLength(iv); i++)
                {
                    ivBytes[i] = CharToByte(GetCharAt(iv, i));
                }
                System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged();
                SetCipherMode(rijndael, System.Security.Cryptography.CipherMode.CBC);
                System.Security.Cryptography.ICryptoTransform encryptor = (System.Security.Cryptography.ICryptoTransform)CreateEncryptorFor(rijndael, keyBytes, ivBytes);
                System.IO.MemoryStream output = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(output, encryptor, System.Security.Cryptography.CryptoStreamMode.Write);
                byte[] input = (byte[])ToByteArray(stream);
                WriteToStream(cryptoStream, input, 0, input.Length);
                FlushCipherStream(cryptoStream);
                byte[] result = (byte[])ToByteArray(output);
                CloseStream(output);
                CloseStream(cryptoStream);
                return result;
            }
            catch (Exception ex)
            {
                try
                {
                    ShowMessage(ConcatenateFour(ResourceLookup.MessageTable.GetString(3328), step.ToString(), ResourceLookup.MessageTable.GetString(3366), ex.ToString()));
                }
                catch
                {
                }
                return new byte[1];
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] EncryptBytesWithKey(byte[] data, byte[] iv, byte[] key)
        {
            int step = 0;
            try
            {
                System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged();
                SetCipherMode(rijndael, System.Security.Cryptography.CipherMode.CBC);
                System.Security.Cryptography.ICryptoTransform encryptor = (System.Security.Cryptography.ICryptoTransform)CreateEncryptorFor(rijndael, key, iv);
                System.IO.MemoryStream output = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(output, encryptor, System.Security.Cryptography.CryptoStreamMode.Write);
                WriteToStream(cryptoStream, data, 0, data.Length);
                FlushCipherStream(cryptoStream);
                byte[] result = (byte[])ToByteArray(output);
                CloseStream(output);
                CloseStream(cryptoStream);
                return result;
            }
            catch (Exception ex)
            {
                try
                {
                    ShowMessage(ConcatenateFour(ResourceLookup.MessageTable.GetString(3372), step.ToString(), ResourceLookup.MessageTable.GetString(3410), ex.ToString()));
                }
                catch
                {
                }
                return new byte[1];
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] EncryptBytes(byte[] data, bool useSecondaryKey)
        {
            int step = 0;
            try
            {
                string key = (string)keyText;
                string iv = (string)primaryIv;
                if (useSecondaryKey)
                {
                    key = (string)ivText;
                    iv = (string)secondaryIv;
                }
                byte[] keyBytes = new byte[GetStringLength(key)];
                for (int i = 0; i < GetStringLength(key); i++)
                {
                    keyBytes[i] = CharToByte(GetCharAt(key, i));
                }
                byte[] ivBytes = new byte[GetStringLength(iv)];
                for (int i = 0; i < GetStringLength(iv); i++)
                {
                    ivBytes[i] = CharToByte(GetCharAt(iv, i));
                }
                System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged();
                SetCipherMode(rijndael, System.Security.Cryptography.CipherMode.CBC);
                System.Security.Cryptography.ICryptoTransform encryptor = (System.Security.Cryptography.ICryptoTransform)CreateEncryptorFor(rijndael, keyBytes, ivBytes);
                System.IO.MemoryStream output = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(output, encryptor, System.Security.Cryptography.CryptoStreamMode.Write);
                WriteToStream(cryptoStream, data, 0, data.Length);
                FlushCipherStream(cryptoStream);
                byte[] result = (byte[])ToByteArray(output);
                CloseStream(output);
                CloseStream(cryptoStream);
                return result;
            }
            catch (Exception ex)
            {
                try
                {
                    ShowMessage(ConcatenateFour(ResourceLookup.MessageTable.GetString(3416), step.ToString(), ResourceLookup.MessageTable.GetString(3454), ex.ToString()));
                }
                catch
                {
                }
                return new byte[1];
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] EncryptStreamWithKey(System.IO.MemoryStream stream, byte[] key, bool useSecondaryIv)
        {
            int step = 0;
            try
            {
                string iv = (string)primaryIv;
                if (useSecondaryIv)
                {
                    iv = (string)secondaryIv;
                }
                byte[] ivBytes = new byte[GetStringLength(iv)];
                for (int i = 0; i < GetStringLength(iv); i++)
                {
                    ivBytes[i] = CharToByte(GetCharAt(iv, i));
                }
                System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged();
                SetCipherMode(rijndael, System.Security.Cryptography.CipherMode.CBC);
                System.Security.Cryptography.ICryptoTransform encryptor = (System.Security.Cryptography.ICryptoTransform)CreateEncryptorFor(rijndael, key, ivBytes);
                System.IO.MemoryStream output = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(output, encryptor, System.Security.Cryptography.CryptoStreamMode.Write);
                byte[] input = (byte[])ToByteArray(stream);
                WriteToStream(cryptoStream, input, 0, input.Length);
                FlushCipherStream(cryptoStream);
                byte[] result = (byte[])ToByteArray(output);
                CloseStream(output);
                CloseStream(cryptoStream);
                return result;
            }
            catch (Exception ex)
            {
                try
                {
                    ShowMessage(ConcatenateFour(ResourceLookup.MessageTable.GetString(3460), step.ToString(), ResourceLookup.MessageTable.GetString(3498), ex.ToString()));
                }
                catch
                {
                }
                return new byte[1];
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] DecryptFile(string path, bool useSecondaryKey)
        {
            System.IO.FileStream file = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            byte[] content = new byte[GetStreamLength(file)];
            ReadFromStream(file, content, 0, content.Length);
            System.IO.MemoryStream buffer = new System.IO.MemoryStream();
            WriteToStream(buffer, content, 0, content.Length);
            CloseStream(file);
            return DecryptStream(buffer, useSecondaryKey);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] DecryptStream(System.IO.MemoryStream stream, bool useSecondaryKey)
        {
            try
            {
                string key = (string)keyText;
                string iv = (string)primaryIv;
                if (useSecondaryKey)
                {
                    key = (string)ivText;
                    iv = (string)secondaryIv;
                }
                byte[] keyBytes = new byte[GetStringLength(key)];
                for (int i = 0; i < GetStringLength(key); i++)
                {
                    keyBytes[i] = CharToByte(GetCharAt(key, i));
                }
                byte[] ivBytes = new byte[GetStringLength(iv)];
                for (int i = 0; i < GetStringLength(iv); i++)
                {
                    ivBytes[i] = CharToByte(GetCharAt(iv, i));
                }
                System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged();
                SetCipherMode(rijndael, System.Security.Cryptography.CipherMode.CBC);
                System.Security.Cryptography.ICryptoTransform decryptor = (System.Security.Cryptography.ICryptoTransform)CreateDecryptorFor(rijndael, keyBytes, ivBytes);
                System.IO.MemoryStream output = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(output, decryptor, System.Security.Cryptography.CryptoStreamMode.Write);
                byte[] input = (byte[])ToByteArray(stream);
                WriteToStream(cryptoStream, input, 0, input.Length);
                FlushCipherStream(cryptoStream);
                byte[] result = (byte[])ToByteArray(output);
                CloseStream(output);
                CloseStream(cryptoStream);
                return result;
            }
            catch
            {
            }
            byte[] fallback = new byte[1];
            return fallback;
        }
    }
}
