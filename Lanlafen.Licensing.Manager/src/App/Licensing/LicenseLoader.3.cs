using System.Text;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace App.Licensing {
    internal sealed partial class LicenseLoader {
        /// <summary>
        /// Joins the chosen values in the fixed order session, user, machine, system. A separator
        /// goes in only once the result is non-empty, so there is never a leading separator, and
        /// all flags false returns "". Reordering the steps or changing a separator changes the
        /// string and no longer matches licenses bound earlier.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ComposeLabel(bool useSession, bool useUser, bool useMachine, bool useSystem) {
            string result = "";
            if (useSession) {
                result = GetSessionValue();
            }
            if (useUser) {
                if (result.Length > 0) {
                    result += ResourceStrings.StringTable.oKmsK9LhMR(7218);
                }
                result += GetUserValue();
            }
            if (useMachine) {
                if (result.Length > 0) {
                    result += ResourceStrings.StringTable.oKmsK9LhMR(7224);
                }
                result += GetMachineValue();
            }
            if (useSystem) {
                if (result.Length > 0) {
                    result += ResourceStrings.StringTable.oKmsK9LhMR(7230);
                }
                result += GetSystemValue();
            }
            return result;
        }

        /// <summary>
        /// Same joining rules as ComposeLabel, but the network value takes the last slot in place
        /// of the system value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ComposeTag(bool useSession, bool useUser, bool useMachine, bool useNetwork) {
            string result = "";
            if (useSession) {
                result = GetSessionValue();
            }
            if (useUser) {
                if (result.Length > 0) {
                    result += ResourceStrings.StringTable.oKmsK9LhMR(7236);
                }
                result += GetUserValue();
            }
            if (useMachine) {
                if (result.Length > 0) {
                    result += ResourceStrings.StringTable.oKmsK9LhMR(7242);
                }
                result += GetMachineValue();
            }
            if (useNetwork) {
                if (result.Length > 0) {
                    result += ResourceStrings.StringTable.oKmsK9LhMR(7248);
                }
                result += GetNetworkValue();
            }
            return result;
        }

        /// <summary>
        /// Adds two formatted MD5 bytes for each of four slots, then two more from a hash of the
        /// whole string. A chosen slot hashes its own value. A skipped slot hashes the text built
        /// so far, so later output depends on earlier slots and on which flags were set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ComputeMd5Digest(bool useSession, bool useUser, bool useMachine, bool useEncoded) {
            string result = "";
            // Runs before the provider is created so the setting is already in place when it is
            // constructed.
            SetMachineKeyStore(true);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] hash;
            if (useSession) {
                // Hashes UTF-16 bytes, so switching to another encoding changes every digest.
                hash = md5.ComputeHash(Encoding.Unicode.GetBytes(GetSessionValue()));
                result += hash[3].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7254));
                result += hash[11].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7262)) + ResourceStrings.StringTable.oKmsK9LhMR(7270);
            } else {
                // result is still empty here, so assigning is the same as appending.
                result = ResourceStrings.StringTable.oKmsK9LhMR(7276);
            }
            if (useUser) {
                hash = md5.ComputeHash(Encoding.Unicode.GetBytes(GetUserValue()));
                result += hash[3].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7290));
                result += hash[11].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7298)) + ResourceStrings.StringTable.oKmsK9LhMR(7306);
            } else {
                // A skipped slot reads different byte positions than a chosen one (15 and 7 here,
                // 2 and 14 and then 1 and 9 below). This keeps skipped and chosen slots from
                // producing matching text.
                hash = md5.ComputeHash(Encoding.Unicode.GetBytes(result));
                result += hash[15].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7312));
                result += hash[7].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7320)) + ResourceStrings.StringTable.oKmsK9LhMR(7328);
            }
            if (useMachine) {
                hash = md5.ComputeHash(Encoding.Unicode.GetBytes(GetMachineValue()));
                result += hash[3].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7334));
                result += hash[11].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7342)) + ResourceStrings.StringTable.oKmsK9LhMR(7350);
            } else {
                hash = md5.ComputeHash(Encoding.Unicode.GetBytes(result));
                result += hash[2].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7356));
                result += hash[14].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7364)) + ResourceStrings.StringTable.oKmsK9LhMR(7372);
            }
            if (useEncoded) {
                hash = md5.ComputeHash(Encoding.Unicode.GetBytes(GetEncodedValue()));
                result += hash[3].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7378));
                result += hash[11].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7386)) + ResourceStrings.StringTable.oKmsK9LhMR(7394);
            } else {
                hash = md5.ComputeHash(Encoding.Unicode.GetBytes(result));
                result += hash[1].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7400));
                result += hash[9].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7408)) + ResourceStrings.StringTable.oKmsK9LhMR(7416);
            }
            // Final hash covers everything appended so far, and no trailing separator follows its
            // two bytes.
            hash = md5.ComputeHash(Encoding.Unicode.GetBytes(result));
            result += hash[1].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7422));
            result += hash[9].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7430));
            return result;
        }

        /// <summary>
        /// Same scheme as ComputeMd5Digest, except the last slot hashes GetFormattedValue and the
        /// strings come from other table entries. The skipped-slot byte positions match, so edits
        /// to one method likely belong in the other too.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ComputeMd5Checksum(bool useSession, bool useUser, bool useMachine, bool useFormatted) {
            string result = "";
            SetMachineKeyStore(true);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] hash;
            if (useSession) {
                hash = md5.ComputeHash(Encoding.Unicode.GetBytes(GetSessionValue()));
                result += hash[3].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7438));
                result += hash[11].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7446)) + ResourceStrings.StringTable.oKmsK9LhMR(7454);
            } else {
                result = ResourceStrings.StringTable.oKmsK9LhMR(7460);
            }
            if (useUser) {
                hash = md5.ComputeHash(Encoding.Unicode.GetBytes(GetUserValue()));
                result += hash[3].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7474));
                result += hash[11].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7482)) + ResourceStrings.StringTable.oKmsK9LhMR(7490);
            } else {
                hash = md5.ComputeHash(Encoding.Unicode.GetBytes(result));
                result += hash[15].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7496));
                result += hash[7].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7504)) + ResourceStrings.StringTable.oKmsK9LhMR(7512);
            }
            if (useMachine) {
                hash = md5.ComputeHash(Encoding.Unicode.GetBytes(GetMachineValue()));
                result += hash[3].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7518));
                result += hash[11].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7526)) + ResourceStrings.StringTable.oKmsK9LhMR(7534);
            } else {
                hash = md5.ComputeHash(Encoding.Unicode.GetBytes(result));
                result += hash[2].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7540));
                result += hash[14].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7548)) + ResourceStrings.StringTable.oKmsK9LhMR(7556);
            }
            if (useFormatted) {
                hash = md5.ComputeHash(Encoding.Unicode.GetBytes(GetFormattedValue()));
                result += hash[3].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7562));
                result += hash[11].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7570)) + ResourceStrings.StringTable.oKmsK9LhMR(7578);
            } else {
                hash = md5.ComputeHash(Encoding.Unicode.GetBytes(result));
                result += hash[1].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7584));
                result += hash[9].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7592)) + ResourceStrings.StringTable.oKmsK9LhMR(7600);
            }
            hash = md5.ComputeHash(Encoding.Unicode.GetBytes(result));
            result += hash[1].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7606));
            result += hash[9].ToString(ResourceStrings.StringTable.oKmsK9LhMR(7614));
            return result;
        }
    }
}
