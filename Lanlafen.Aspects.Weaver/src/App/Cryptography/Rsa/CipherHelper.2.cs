namespace App.Cryptography.Rsa
{
    internal sealed partial class CipherHelper
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] TransformStream(System.IO.MemoryStream data, byte[] key, bool useFallback)
        {
            try
            {
                string text = (string)password;
                if (useFallback)
                {
                    text = (string)fallbackPassword;
                }
                byte[] iv = new byte[GetLength(text)];
                for (int i = 0; i < GetLength(text); i++)
                {
                    iv[i] = ToByte(GetCharAt(text, i));
                }
                System.Security.Cryptography.RijndaelManaged rijndaelManaged = new System.Security.Cryptography.RijndaelManaged();
                SetCipherMode(rijndaelManaged, System.Security.Cryptography.CipherMode.CBC);
                System.Security.Cryptography.ICryptoTransform cryptoTransform = (System.Security.Cryptography.ICryptoTransform)CreateDecryptor2(rijndaelManaged, key, iv);
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, cryptoTransform, System.Security.Cryptography.CryptoStreamMode.Write);
                byte[] input = (byte[])ToByteArray(data);
                WriteStream(cryptoStream, input, 0, input.Length);
                FlushCryptoStream(cryptoStream);
                byte[] result = (byte[])ToByteArray(memoryStream);
                CloseStream(memoryStream);
                CloseStream(cryptoStream);
                return result;
            }
            catch
            {
                return new byte[1];
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] EncryptBytes(byte[] data, byte[] key)
        {
            try
            {
                string text = (string)password;
                byte[] iv = new byte[GetLength(text)];
                for (int i = 0; i < GetLength(text); i++)
                {
                    iv[i] = ToByte(GetCharAt(text, i));
                }
                System.Security.Cryptography.RijndaelManaged rijndaelManaged = new System.Security.Cryptography.RijndaelManaged();
                SetCipherMode(rijndaelManaged, System.Security.Cryptography.CipherMode.CBC);
                System.Security.Cryptography.ICryptoTransform cryptoTransform = (System.Security.Cryptography.ICryptoTransform)CreateEncryptor2(rijndaelManaged, key, iv);
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, cryptoTransform, System.Security.Cryptography.CryptoStreamMode.Write);
                WriteStream(cryptoStream, data, 0, data.Length);
                FlushCryptoStream(cryptoStream);
                byte[] result = (byte[])ToByteArray(memoryStream);
                CloseStream(memoryStream);
                CloseStream(cryptoStream);
                return result;
            }
            catch
            {
                return new byte[1];
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] DecryptStream(System.IO.MemoryStream data, byte[] key)
        {
            try
            {
                string text = (string)password;
                byte[] iv = new byte[GetLength(text)];
                for (int i = 0; i < GetLength(text); i++)
                {
                    iv[i] = ToByte(GetCharAt(text, i));
                }
                System.Security.Cryptography.RijndaelManaged rijndaelManaged = new System.Security.Cryptography.RijndaelManaged();
                SetCipherMode(rijndaelManaged, System.Security.Cryptography.CipherMode.CBC);
                System.Security.Cryptography.ICryptoTransform cryptoTransform = (System.Security.Cryptography.ICryptoTransform)CreateDecryptor2(rijndaelManaged, key, iv);
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, cryptoTransform, System.Security.Cryptography.CryptoStreamMode.Write);
                byte[] input = (byte[])ToByteArray(data);
                WriteStream(cryptoStream, input, 0, input.Length);
                FlushCryptoStream(cryptoStream);
                byte[] result = (byte[])ToByteArray(memoryStream);
                CloseStream(memoryStream);
                CloseStream(cryptoStream);
                return result;
            }
            catch
            {
                return new byte[1];
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IO.MemoryStream TransformToStream(System.IO.MemoryStream data, bool useAlternate)
        {
            try
            {
                string keyText = (string)inputText;
                string ivText = (string)password;
                if (useAlternate)
                {
                    keyText = (string)altPassword;
                    ivText = (string)fallbackPassword;
                }
                byte[] array = new byte[GetLength(keyText)];
                for (int i = 0; i < GetLength(keyText); i++)
                {
                    array[i] = ToByte(GetCharAt(keyText, i));
                }
                byte[] array2 = new byte[GetLength(ivText)];
                for (int j = 0; j < GetLength(ivText); j++)
                {
                    array2[j] = ToByte(GetCharAt(ivText, j));
                }
                System.Security.Cryptography.RijndaelManaged rijndaelManaged = new System.Security.Cryptography.RijndaelManaged();
                SetCipherMode(rijndaelManaged, System.Security.Cryptography.CipherMode.CBC);
                System.Security.Cryptography.ICryptoTransform cryptoTransform = (System.Security.Cryptography.ICryptoTransform)CreateDecryptor2(rijndaelManaged, array, array2);
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, cryptoTransform, System.Security.Cryptography.CryptoStreamMode.Write);
                byte[] input = (byte[])ToByteArray(data);
                WriteStream(cryptoStream, input, 0, input.Length);
                FlushCryptoStream(cryptoStream);
                CloseStream(memoryStream);
                CloseStream(cryptoStream);
                return memoryStream;
            }
            catch
            {
                return null;
            }
        }
    }
}
