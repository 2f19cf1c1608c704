/*
 * Encrypts and decrypts byte arrays, streams, files and text with Rijndael in CBC mode, using
 * either a key and IV the caller passes in or one of two key/IV string pairs the constructor loads
 * from the string table. The file helpers read a whole file into memory, wrap it in a MemoryStream
 * where needed and pass it to a stream worker. Text is stored as UTF-16 and always uses the
 * fallback pair, so SaveEncryptedFile and DecryptFileToText must stay matched. Each encryption
 * method catches its own exceptions, shows a message box and returns a one-byte array instead of
 * throwing.
 */
using System;
using System.Linq;
using System.Text;

namespace App.Licensing
{
    internal sealed partial class Crc32Support
    {
        /// <summary>
        /// Primary key string: each char becomes one key byte, so it needs 16, 24 or 32 chars, all
        /// at or below U+00FF.
        /// </summary>
        private string keyText = "";
        private string fallbackKeyText = "";
        /// <summary>
        /// Each char becomes one IV byte, so this needs exactly 16 chars to match Rijndael's
        /// default 128-bit block.
        /// </summary>
        private string ivText = "";
        private string fallbackIvText = "";

        /// <summary>
        /// Builds a local string from one lookup and appends a second lookup only when the first is
        /// exactly 12 chars long; nothing is stored in a field.
        /// </summary>
        internal void BuildKeyMaterial() {
            string keyMaterial = StringTable.Lookup.gx1Jhg4vKT(2520);
            if (keyMaterial.Length == 12)
                keyMaterial = keyMaterial + StringTable.Lookup.gx1Jhg4vKT(2572);
        }

/// <summary>
/// Fills all four key and IV strings, so every method that reads these fields sees the loaded
/// values.
/// </summary>
public Crc32Support() {
            keyText = StringTable.Lookup.gx1Jhg4vKT(2578);
            ivText = StringTable.Lookup.gx1Jhg4vKT(2646);
            fallbackKeyText = StringTable.Lookup.gx1Jhg4vKT(2682);
            fallbackIvText = StringTable.Lookup.gx1Jhg4vKT(2750);
        }
        
/// <summary>
/// Reads the whole file into memory with FileShare.Read, closes it, then hands the raw bytes to
/// DecryptBytesWithKey with the caller's key.
/// </summary>
public byte[] ReadFileWithKey(string path, byte[] key) {
            System.IO.FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            byte[] data = new byte[fileStream.Length];
            fileStream.Read(data, 0, data.Length);
            fileStream.Close();
            return DecryptBytesWithKey(data, key);
}

/// <summary>
/// Uses the caller's arrays directly. Note the order is data, iv, key here, while CreateEncryptor
/// takes key before IV.
/// </summary>
public byte[] EncryptBytesWithKeyAndIv(byte[] data, byte[] iv, byte[] key) {
            byte[] result;
            int stage = 0;
            try{
            byte[] ivBytes = iv;
            byte[] keyBytes = key;
            System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged();
            // Padding stays at the default PKCS7, so the output is the input rounded up to the
            // next 16 bytes, with a full extra block when already aligned: 20 bytes give 32, and
            // 32 give 48.
            rijndael.Mode = System.Security.Cryptography.CipherMode.CBC;
            System.Security.Cryptography.ICryptoTransform transform = rijndael.CreateEncryptor(keyBytes, ivBytes);
            System.IO.MemoryStream outputStream = new System.IO.MemoryStream();
            System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(outputStream, transform, System.Security.Cryptography.CryptoStreamMode.Write);
            byte[] input = data;
            cryptoStream.Write(input, 0, input.Length);
            // Writes the padded final block; reading outputStream before this call would leave
            // that block out.
            cryptoStream.FlushFinalBlock();
            byte[] output = outputStream.ToArray();
            outputStream.Close();
            cryptoStream.Close();
            
                return output;
            }catch(Exception ex){
            // Any failure, such as a wrong key or IV length, is reported with the exception text.
            // The display is wrapped in its own try so that a failure to show it is ignored. The
            // method then returns a single byte, which a real ciphertext can never be because its
            // length is a multiple of 16.
            try{System.Windows.Forms.MessageBox.Show(StringTable.Lookup.gx1Jhg4vKT(2830)+stage.ToString()+StringTable.Lookup.gx1Jhg4vKT(2868)+ex.ToString());}catch{}result=new byte[1];}

return result;
}

/// <summary>
/// Chooses the primary or fallback key/IV pair from the fields, turns them into bytes and encrypts
/// the array.
/// </summary>
public byte[] EncryptBytes(byte[] data, bool useFallbackKey) {
            byte[] result;
            int stage = 0;
            try{
            string keyString = keyText;
            string ivString = ivText;
            if (useFallbackKey==true)
            {
                keyString = fallbackKeyText;
                ivString = fallbackIvText;
            }
            byte[] keyBytes = new byte[keyString.Length];
            
            // Convert.ToByte(char) takes the char code as the byte value and throws
            // OverflowException above 255, which the catch below turns into the one-byte result.
            for (int i=0;i<keyString.Length;i++)
                keyBytes[i] = System.Convert.ToByte(keyString[i]);
            byte[] ivBytes = new byte[ivString.Length];
            for (int i=0;i<ivString.Length;i++)
                ivBytes[i] = System.Convert.ToByte(ivString[i]);
            System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged();
            rijndael.Mode = System.Security.Cryptography.CipherMode.CBC;
            System.Security.Cryptography.ICryptoTransform transform = rijndael.CreateEncryptor(keyBytes, ivBytes);
            System.IO.MemoryStream outputStream = new System.IO.MemoryStream();
            System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(outputStream, transform, System.Security.Cryptography.CryptoStreamMode.Write);
            byte[] input = data;
            cryptoStream.Write(input, 0, input.Length);
            cryptoStream.FlushFinalBlock();
            byte[] output = outputStream.ToArray();
            outputStream.Close();
            cryptoStream.Close();
            
                return output;
            }catch(Exception ex){
            try{System.Windows.Forms.MessageBox.Show(StringTable.Lookup.gx1Jhg4vKT(2874)+stage.ToString()+StringTable.Lookup.gx1Jhg4vKT(2912)+ex.ToString());}catch{}result=new byte[1];}

return result;
}

/// <summary>
/// Mixes sources: the key comes from the caller, while the IV is the primary or fallback field
/// chosen by the flag.
/// </summary>
public byte[] EncryptStreamWithKey2(System.IO.MemoryStream stream, byte[] key, bool useFallbackKey) {
            byte[] result;
            int stage = 0;
            try{
            string ivString = ivText;
            if (useFallbackKey==true)
            {
                ivString = fallbackIvText;
            }
            var keyBytes = key;
            byte[] ivBytes = new byte[ivString.Length];
            for (int i=0;i<ivString.Length;i++)
                ivBytes[i] = System.Convert.ToByte(ivString[i]);
            System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged();
            rijndael.Mode = System.Security.Cryptography.CipherMode.CBC;
            System.Security.Cryptography.ICryptoTransform transform = rijndael.CreateEncryptor(keyBytes, ivBytes);
            System.IO.MemoryStream outputStream = new System.IO.MemoryStream();
            System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(outputStream, transform, System.Security.Cryptography.CryptoStreamMode.Write);
            // ToArray copies the whole buffer whatever the stream's Position is, so callers need
            // not rewind after writing.
            byte[] input = stream.ToArray();
            cryptoStream.Write(input, 0, input.Length);
            cryptoStream.FlushFinalBlock();
            byte[] output = outputStream.ToArray();
            outputStream.Close();
            cryptoStream.Close();
            
                return output;
            }catch(Exception ex){
            try{System.Windows.Forms.MessageBox.Show(StringTable.Lookup.gx1Jhg4vKT(2918)+stage.ToString()+StringTable.Lookup.gx1Jhg4vKT(2956)+ex.ToString());}catch{}result=new byte[1];}

return result;
}

/// <summary>
/// Encodes the text as UTF-16 little-endian at two bytes per char and always encrypts with the
/// fallback pair: "abc" gives 6 bytes, which pad to a 16-byte file.
/// </summary>
public void SaveEncryptedFile(string text, string path) {
            byte[] encrypted;
            byte[] textBytes = System.Text.Encoding.Unicode.GetBytes(text);
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            memoryStream.Write(textBytes, 0, textBytes.Length);
            encrypted = EncryptStreamToBytes(memoryStream, true);
            // Creates any missing parent folders and does nothing when they already exist.
            // FileMode.Create then truncates an existing file, so the old contents are replaced.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            System.IO.FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
            fileStream.Write(encrypted, 0, encrypted.Length);
            fileStream.Close();
}

/// <summary>
/// Inverse of SaveEncryptedFile, with the same fallback pair and the same UTF-16 decoding; changing
/// either side alone would garble the text.
/// </summary>
public string DecryptFileToText(string path) {
            System.IO.FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            byte[] data = new byte[fileStream.Length];
            fileStream.Read(data, 0, data.Length);
            fileStream.Close();
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            memoryStream.Write(data, 0, data.Length);
            byte[] decrypted = DecryptStreamToBytes(memoryStream, true);
            
                return System.Text.Encoding.Unicode.GetString(decrypted, 0, decrypted.Length);
}

/// <summary>
/// Reads the whole file with FileShare.Read, copies it into a MemoryStream and encrypts it with the
/// chosen field pair.
/// </summary>
public byte[] EncryptFileBytes(string path, bool useFallbackKey) {
            System.IO.FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            byte[] data = new byte[fileStream.Length];
            fileStream.Read(data, 0, data.Length);
            fileStream.Close();
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            memoryStream.Write(data, 0, data.Length);
            return EncryptStreamToBytes(memoryStream, useFallbackKey);
}

/// <summary>
/// Shared worker used by SaveEncryptedFile and EncryptFileBytes. Its steps match EncryptBytes,
/// except that its input is read from the stream's buffer.
/// </summary>
public byte[] EncryptStreamToBytes(System.IO.MemoryStream stream, bool useFallbackKey) {
            byte[] result;
            int stage = 0;
            try{
            string keyString = keyText;
            string ivString = ivText;
            if (useFallbackKey==true)
            {
                keyString = fallbackKeyText;
                ivString = fallbackIvText;
            }
            byte[] keyBytes = new byte[keyString.Length];
            
            for (int i=0;i<keyString.Length;i++)
                keyBytes[i] = System.Convert.ToByte(keyString[i]);
            byte[] ivBytes = new byte[ivString.Length];
            for (int i=0;i<ivString.Length;i++)
                ivBytes[i] = System.Convert.ToByte(ivString[i]);
            System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged();
            rijndael.Mode = System.Security.Cryptography.CipherMode.CBC;
            System.Security.Cryptography.ICryptoTransform transform = rijndael.CreateEncryptor(keyBytes, ivBytes);
            System.IO.MemoryStream outputStream = new System.IO.MemoryStream();
            System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(outputStream, transform, System.Security.Cryptography.CryptoStreamMode.Write);
            byte[] input = stream.ToArray();
            cryptoStream.Write(input, 0, input.Length);
            cryptoStream.FlushFinalBlock();
            byte[] output = outputStream.ToArray();
            outputStream.Close();
            cryptoStream.Close();
            
                return output;
            }catch(Exception ex){
            try{System.Windows.Forms.MessageBox.Show(StringTable.Lookup.gx1Jhg4vKT(2786)+stage.ToString()+StringTable.Lookup.gx1Jhg4vKT(2824)+ex.ToString());}catch{}result=new byte[1];}

return result;
}

/// <summary>
/// Mirrors EncryptFileBytes: it loads the whole file into a MemoryStream and passes the same flag
/// to DecryptStreamToBytes, so a file encrypted with one flag value is decrypted with the same
/// value.
/// </summary>
public byte[] DecryptFileBytes(string path, bool useFallbackKey) {
            System.IO.FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            byte[] data = new byte[fileStream.Length];
            fileStream.Read(data, 0, data.Length);
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            memoryStream.Write(data, 0, data.Length);
            fileStream.Close();
            return DecryptStreamToBytes(memoryStream, useFallbackKey);
}
    }
}
