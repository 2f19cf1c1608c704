using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
namespace App.Cryptography.Rsa {
    internal sealed partial class CipherHelper {
        private string inputText = "";
        private string altPassword = "";
        private string password = "";
        private string fallbackPassword = "";
        private static object cachedPrimaryKey;
        private static bool cachedPrimaryKeyLoaded;
        private static object cachedPrimaryIv;
        private static bool cachedPrimaryIvLoaded;
        private static object cachedSecondaryKey;
        private static bool cachedSecondaryKeyLoaded;
        private static object cachedSecondaryIv;
        private static bool cachedSecondaryIvLoaded;
        private static object cachedSaltBytes;
        private static bool cachedSaltBytesLoaded;
        private static object cachedBufferA;
        private static bool cachedBufferALoaded;
        private static object cachedBufferB;
        private static bool cachedBufferBLoaded;
        private static object cachedStreamA;
        private static bool cachedStreamALoaded;
        private static object cachedStreamB;
        private static bool cachedStreamBLoaded;
        private static object cachedHeaderA;
        private static bool cachedHeaderALoaded;
        private static object cachedHeaderB;
        private static bool cachedHeaderBLoaded;
        private static object cachedTagA;
        private static bool cachedTagALoaded;
        private static object cachedTagB;
        private static bool cachedTagBLoaded;
        internal void PrepareKeyMaterial() {
            string value;
            value = StringTables.Strings.Get(2480);
            if (value.Length != 12) {
                return;
            }
            value = value + StringTables.Strings.Get(2532);
        }
        public CipherHelper() {
            RunExternalTask();
            inputText = StringTables.Strings.Get(2538);
            password = StringTables.Strings.Get(2606);
            altPassword = StringTables.Strings.Get(2642);
            fallbackPassword = StringTables.Strings.Get(2710);
        }
        public byte[] EncryptFileBytes(string path, bool useAlternateKey) {
            FileStream file;
            file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] data;
            data = new byte[file.Length];
            file.Read(data, 0, data.Length);
            file.Close();
            MemoryStream buffer;
            buffer = new MemoryStream();
            buffer.Write(data, 0, data.Length);
            return EncryptStream(buffer, useAlternateKey);
        }
        public void EncryptFile(string text, string path) {
            byte[] data;
            data = Encoding.Unicode.GetBytes(text);
            MemoryStream buffer;
            buffer = new MemoryStream();
            buffer.Write(data, 0, data.Length);
            byte[] encrypted;
            encrypted = EncryptStream(buffer, true);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            FileStream file;
            file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
            file.Write(encrypted, 0, encrypted.Length);
            file.Close();
        }
        public string DecryptFileToText(string path) {
            FileStream file;
            file = new FileStream(path, FileMode.Open, FileAccess.Read);
            byte[] data;
            data = new byte[file.Length];
            file.Read(data, 0, data.Length);
            file.Close();
            MemoryStream buffer;
            buffer = new MemoryStream();
            buffer.Write(data, 0, data.Length);
            byte[] decrypted;
            decrypted = DecryptStream(buffer, true);
            return Encoding.Unicode.GetString(decrypted, 0, decrypted.Length);
        }
        public byte[] ReadFileWithKey(string path, byte[] key) {
            FileStream file;
            file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] data;
            data = new byte[file.Length];
            file.Read(data, 0, data.Length);
            file.Close();
            return EncryptBytes(data, key);
        }
        public byte[] EncryptStream(MemoryStream input, bool useAlternateKey) {
            int step;
            step = 0;
            try {
                string keyText, ivText;
                keyText = inputText;
                ivText = password;
                if (useAlternateKey == true) {
                    keyText = altPassword;
                    ivText = fallbackPassword;
                }
                byte[] key;
                key = new Byte[keyText.Length];
                for (int i = 0; i < keyText.Length; i++) key[i] = Convert.ToByte(Convert.ToChar(keyText.Substring(i, 1)));
                byte[] iv;
                iv = new Byte[ivText.Length];
                for (int j = 0; j < ivText.Length; j++) iv[j] = Convert.ToByte(Convert.ToChar(ivText.Substring(j, 1)));
                RijndaelManaged rijndael;
                rijndael = new RijndaelManaged();
                rijndael.Mode = CipherMode.CBC;
                ICryptoTransform transform;
                transform = rijndael.CreateEncryptor(key, iv);
                MemoryStream output;
                output = new MemoryStream();
                CryptoStream cryptoStream;
                cryptoStream = new CryptoStream(output, transform, CryptoStreamMode.Write);
                byte[] plain;
                plain = input.ToArray();
                cryptoStream.Write(plain, 0, plain.Length);
                cryptoStream.FlushFinalBlock();
                byte[] encrypted;
                encrypted = output.ToArray();
                output.Close();
                cryptoStream.Close();
                return encrypted;
            }
            catch (Exception ex) {
                try {
                    ShowMessage(StringTables.Strings.Get(2746) + step.ToString() + StringTables.Strings.Get(2784) + ex.ToString());
                }
                catch {
                }
            }
            byte[] failed;
            failed = new Byte[1];
            return failed;
        }
        public byte[] EncryptBytesWithKey(byte[] data, byte[] iv, byte[] key) {
            int step;
            step = 0;
            try {
                byte[] ivBytes;
                ivBytes = iv;
                byte[] keyBytes;
                keyBytes = key;
                RijndaelManaged rijndael;
                rijndael = new RijndaelManaged();
                rijndael.Mode = CipherMode.CBC;
                ICryptoTransform transform;
                transform = rijndael.CreateEncryptor(keyBytes, ivBytes);
                MemoryStream output;
                output = new MemoryStream();
                CryptoStream cryptoStream;
                cryptoStream = new CryptoStream(output, transform, CryptoStreamMode.Write);
                byte[] plain;
                plain = data;
                cryptoStream.Write(plain, 0, plain.Length);
                cryptoStream.FlushFinalBlock();
                byte[] encrypted;
                encrypted = output.ToArray();
                output.Close();
                cryptoStream.Close();
                return encrypted;
            }
            catch (Exception ex) {
                try {
                    ShowMessage(StringTables.Strings.Get(2790) + step.ToString() + StringTables.Strings.Get(2828) + ex.ToString());
                }
                catch {
                }
            }
            byte[] failed;
            failed = new Byte[1];
            return failed;
        }
        public byte[] EncryptBytesSelected(byte[] data, bool useAlternateKey) {
            int step;
            step = 0;
            try {
                string keyText, ivText;
                keyText = inputText;
                ivText = password;
                if (useAlternateKey == true) {
                    keyText = altPassword;
                    ivText = fallbackPassword;
                }
                byte[] key;
                key = new Byte[keyText.Length];
                for (int i = 0; i < keyText.Length; i++) key[i] = Convert.ToByte(Convert.ToChar(keyText.Substring(i, 1)));
                byte[] iv;
                iv = new Byte[ivText.Length];
                for (int j = 0; j < ivText.Length; j++) iv[j] = Convert.ToByte(Convert.ToChar(ivText.Substring(j, 1)));
                RijndaelManaged rijndael;
                rijndael = new RijndaelManaged();
                rijndael.Mode = CipherMode.CBC;
                ICryptoTransform transform;
                transform = rijndael.CreateEncryptor(key, iv);
                MemoryStream output;
                output = new MemoryStream();
                CryptoStream cryptoStream;
                cryptoStream = new CryptoStream(output, transform, CryptoStreamMode.Write);
                byte[] plain;
                plain = data;
                cryptoStream.Write(plain, 0, plain.Length);
                cryptoStream.FlushFinalBlock();
                byte[] encrypted;
                encrypted = output.ToArray();
                output.Close();
                cryptoStream.Close();
                return encrypted;
            }
            catch (Exception ex) {
                try {
                    ShowMessage(StringTables.Strings.Get(2834) + step.ToString() + StringTables.Strings.Get(2872) + ex.ToString());
                }
                catch {
                }
            }
            byte[] failed;
            failed = new Byte[1];
            return failed;
        }
        public byte[] EncryptStreamWithKey(MemoryStream input, byte[] key, bool useAlternateKey) {
            int step;
            step = 0;
            try {
                string ivText;
                ivText = password;
                if (useAlternateKey == true) {
                    ivText = fallbackPassword;
                }
                byte[] keyBytes;
                keyBytes = key;
                byte[] iv;
                iv = new Byte[ivText.Length];
                for (int i = 0; i < ivText.Length; i++) iv[i] = Convert.ToByte(Convert.ToChar(ivText.Substring(i, 1)));
                RijndaelManaged rijndael;
                rijndael = new RijndaelManaged();
                rijndael.Mode = CipherMode.CBC;
                ICryptoTransform transform;
                transform = rijndael.CreateEncryptor(keyBytes, iv);
                MemoryStream output;
                output = new MemoryStream();
                CryptoStream cryptoStream;
                cryptoStream = new CryptoStream(output, transform, CryptoStreamMode.Write);
                byte[] plain;
                plain = input.ToArray();
                cryptoStream.Write(plain, 0, plain.Length);
                cryptoStream.FlushFinalBlock();
                byte[] encrypted;
                encrypted = output.ToArray();
                output.Close();
                cryptoStream.Close();
                return encrypted;
            }
            catch (Exception ex) {
                try {
                    ShowMessage(StringTables.Strings.Get(2878) + step.ToString() + StringTables.Strings.Get(2916) + ex.ToString());
                }
                catch {
                }
            }
            byte[] failed;
            failed = new Byte[1];
            return failed;
        }
        public byte[] DecryptFileBytes(string path, bool useAlternateKey) {
            FileStream file;
            file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] data;
            data = new byte[file.Length];
            file.Read(data, 0, data.Length);
            file.Close();
            MemoryStream buffer;
            buffer = new MemoryStream();
            buffer.Write(data, 0, data.Length);
            return DecryptStream(buffer, useAlternateKey);
        }
        public byte[] DecryptStream(MemoryStream input, bool useAlternateKey) {
            try {
                string keyText;
                keyText = inputText;
                string ivText;
                ivText = password;
                if (useAlternateKey == true) {
                    keyText = altPassword;
                    ivText = fallbackPassword;
                }
                byte[] key;
                key = new Byte[keyText.Length];
                for (int i = 0; i < keyText.Length; i++) key[i] = Convert.ToByte(Convert.ToChar(keyText.Substring(i, 1)));
                byte[] iv;
                iv = new Byte[ivText.Length];
                for (int j = 0; j < ivText.Length; j++) iv[j] = Convert.ToByte(Convert.ToChar(ivText.Substring(j, 1)));
                RijndaelManaged rijndael;
                rijndael = new RijndaelManaged();
                rijndael.Mode = CipherMode.CBC;
                ICryptoTransform transform;
                transform = rijndael.CreateDecryptor(key, iv);
                MemoryStream output;
                output = new MemoryStream();
                CryptoStream cryptoStream;
                cryptoStream = new CryptoStream(output, transform, CryptoStreamMode.Write);
                byte[] encrypted;
                encrypted = input.ToArray();
                cryptoStream.Write(encrypted, 0, encrypted.Length);
                cryptoStream.FlushFinalBlock();
                byte[] decrypted;
                decrypted = output.ToArray();
                output.Close();
                cryptoStream.Close();
                byte[] result;
                result = decrypted;
                return result;
            }
            catch {
            }
            byte[] failed;
            failed = new Byte[1];
            return failed;
        }
    }
}
