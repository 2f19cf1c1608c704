using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
namespace App.Cryptography
{
    internal sealed partial class AesCipher
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] DecryptStream(MemoryStream data, byte[] keyBytes, bool useSecondaryIv)
        {
            byte[] key = default(byte[]), iv = default(byte[]), cipher = default(byte[]);
            int i = default(int);
            RijndaelManaged r = default(RijndaelManaged);
            ICryptoTransform Enc = default(ICryptoTransform);
            MemoryStream pEmemoryStream = default(MemoryStream);
            CryptoStream cStream = default(CryptoStream);
            byte[] Temp = default(byte[]), buf = default(byte[]), result = default(byte[]);
            string key1;
            try
            {
                key1 = (string)PrimaryIv;
                if (useSecondaryIv)
                {
                    key1 = (string)SecondaryIv;
                }
                key = keyBytes;
                iv = new byte[GetStringLength(key1)];
                i = 0;
                while (i < GetStringLength(key1))
                {
                    iv[i] = CharToByte(GetCharAt(key1, i));
                    i++;
                }
                r = new RijndaelManaged();
                SetCipherMode(r, CipherMode.CBC);
                Enc = (ICryptoTransform)CreateDecryptor(r, key, iv);
                pEmemoryStream = new MemoryStream();
                cStream = new CryptoStream(pEmemoryStream, Enc, CryptoStreamMode.Write);
                Temp = (byte[])StreamToArray(data);
                WriteStream(cStream, Temp, 0, Temp.Length);
                FlushFinalBlock(cStream);
                cipher = (byte[])StreamToArray(pEmemoryStream);
                CloseStream(pEmemoryStream);
                CloseStream(cStream);
                result = cipher;
                return result;
            }
            catch
            {
            }
            buf = new byte[1];
            return buf;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] EncryptBytes(byte[] data, byte[] keyBytes)
        {
            string key = default(string);
            byte[] iv = default(byte[]);
            int i = default(int);
            RijndaelManaged r = default(RijndaelManaged);
            ICryptoTransform Enc = default(ICryptoTransform);
            MemoryStream pEmemoryStream = default(MemoryStream);
            CryptoStream cStream = default(CryptoStream);
            byte[] strombuffer = default(byte[]), buffr = default(byte[]), sttrubyfer = default(byte[]);
            try
            {
                key = (string)PrimaryIv;
                iv = new byte[GetStringLength(key)];
                i = 0;
                while (i < GetStringLength(key))
                {
                    iv[i] = CharToByte(GetCharAt(key, i));
                    i++;
                }
                r = new RijndaelManaged();
                SetCipherMode(r, CipherMode.CBC);
                Enc = (ICryptoTransform)CreateEncryptor(r, keyBytes, iv);
                pEmemoryStream = new MemoryStream();
                cStream = new CryptoStream(pEmemoryStream, Enc, CryptoStreamMode.Write);
                strombuffer = data;
                WriteStream(cStream, strombuffer, 0, strombuffer.Length);
                FlushFinalBlock(cStream);
                buffr = (byte[])StreamToArray(pEmemoryStream);
                CloseStream(pEmemoryStream);
                CloseStream(cStream);
                sttrubyfer = buffr;
                return sttrubyfer;
            }
            catch
            {
            }
            byte[] failed = new byte[1];
            return failed;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] DecryptStreamBytes(MemoryStream data, byte[] keyBytes)
        {
            byte[] iv = default(byte[]);
            int i = default(int);
            RijndaelManaged r = default(RijndaelManaged);
            ICryptoTransform Enc = default(ICryptoTransform);
            MemoryStream pEmemoryStream = default(MemoryStream);
            CryptoStream cStream = default(CryptoStream);
            byte[] Temp = default(byte[]), buffr = default(byte[]);
            string key;
            try
            {
                key = (string)PrimaryIv;
                iv = new byte[GetStringLength(key)];
                i = 0;
                while (i < GetStringLength(key))
                {
                    iv[i] = CharToByte(GetCharAt(key, i));
                    i++;
                }
                r = new RijndaelManaged();
                SetCipherMode(r, CipherMode.CBC);
                Enc = (ICryptoTransform)CreateDecryptor(r, keyBytes, iv);
                pEmemoryStream = new MemoryStream();
                cStream = new CryptoStream(pEmemoryStream, Enc, CryptoStreamMode.Write);
                Temp = (byte[])StreamToArray(data);
                WriteStream(cStream, Temp, 0, Temp.Length);
                FlushFinalBlock(cStream);
                buffr = (byte[])StreamToArray(pEmemoryStream);
                CloseStream(pEmemoryStream);
                CloseStream(cStream);
                return buffr;
            }
            catch
            {
            }
            Temp = new byte[1];
            return Temp;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MemoryStream TransformStream(MemoryStream data, bool useSecondary)
        {
            string key = default(string), iv = default(string);
            byte[] key1 = default(byte[]);
            int i = default(int);
            byte[] iv1 = default(byte[]);
            int a = default(int);
            RijndaelManaged r = default(RijndaelManaged);
            ICryptoTransform Dec = default(ICryptoTransform);
            MemoryStream pEmemoryStream = default(MemoryStream);
            CryptoStream cStream = default(CryptoStream);
            byte[] buffer = default(byte[]);
            MemoryStream pEmemoryStream1 = default(MemoryStream);
            try
            {
                key = (string)PrimaryKey;
                iv = (string)PrimaryIv;
                if (useSecondary)
                {
                    key = (string)SecondaryKey;
                    iv = (string)SecondaryIv;
                }
                key1 = new byte[GetStringLength(key)];
                a = 0;
                while (a < GetStringLength(key))
                {
                    key1[a] = CharToByte(GetCharAt(key, a));
                    a++;
                }
                iv1 = new byte[GetStringLength(iv)];
                i = 0;
                while (i < GetStringLength(iv))
                {
                    iv1[i] = CharToByte(GetCharAt(iv, i));
                    i++;
                }
                r = new RijndaelManaged();
                SetCipherMode(r, CipherMode.CBC);
                Dec = (ICryptoTransform)CreateDecryptor(r, key1, iv1);
                pEmemoryStream = new MemoryStream();
                cStream = new CryptoStream(pEmemoryStream, Dec, CryptoStreamMode.Write);
                buffer = (byte[])StreamToArray(data);
                WriteStream(cStream, buffer, 0, buffer.Length);
                FlushFinalBlock(cStream);
                CloseStream(pEmemoryStream);
                CloseStream(cStream);
                pEmemoryStream1 = pEmemoryStream;
                return pEmemoryStream1;
            }
            catch
            {
            }
            return null;
        }
    }
}
