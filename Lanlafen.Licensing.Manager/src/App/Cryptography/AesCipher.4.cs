/*
 * Reads device identifiers through WMI (System.Management) queries, each in a lazily cached static
 * accessor of the partial AesCipher class. Each accessor pairs a CachedLoadedN flag with a
 * CachedValueN static field and returns the stored value once the flag is set. Class names,
 * property names, query text and filter values all come from IntegrityGuard.DecodeStringTable by
 * numeric offset. Most failures are absorbed by catch blocks and end in an empty string rather
 * than a thrown exception.
 */
using System;
using System.Collections;
using System.Management;
using System.Runtime.CompilerServices;
using Native.Interop;

namespace App.Cryptography
{
    internal sealed partial class AesCipher
    {
        /// <summary>
        /// Returns the last backslash-separated segment of the first instance property value that
        /// passes several string-table filters, or an empty string when none passes or the query
        /// fails; the result is computed once and cached in CachedValue1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetDiskDeviceName()
        {
            if (CachedLoaded1)
            {
                return (string)CachedValue1;
            }
            // The flag is set before the query runs, so a failing or empty query is not retried;
            // later calls return whatever this first call stored.
            CachedLoaded1 = true;
            try
            {
                string text = string.Empty;
                ManagementObjectCollection instances = new ManagementClass(IntegrityGuard.DecodeStringTable(6144)).GetInstances();
                using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = instances.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        ManagementObject managementObject = (ManagementObject)enumerator.Current;
                        try
                        {
                            // Instances are only examined while no candidate is held. If a
                            // property read throws after text was assigned, the catch keeps that
                            // value and all later instances are skipped, so it becomes the result.
                            if (text.Equals(string.Empty))
                            {
                                // Instances whose property entry or value is null are skipped.
                                if (managementObject.Properties[IntegrityGuard.DecodeStringTable(6178)] == null || managementObject.Properties[IntegrityGuard.DecodeStringTable(6204)].Value == null)
                                {
                                    continue;
                                }
                                text = managementObject.Properties[IntegrityGuard.DecodeStringTable(6230)].Value.ToString();
                                // Each check below can blank the candidate, so the instance is
                                // rejected and the scan moves on; a candidate survives only if no
                                // check matches.
                                if (text.Length > 0 && text.IndexOf(IntegrityGuard.DecodeStringTable(6256)) >= 0)
                                {
                                    text = "";
                                }
                                // The property value is uppercased before the substring search, so
                                // the table string is matched against the upper-case form.
                                if (managementObject.Properties[IntegrityGuard.DecodeStringTable(6274)] != null && managementObject.Properties[IntegrityGuard.DecodeStringTable(6296)].Value != null && managementObject.Properties[IntegrityGuard.DecodeStringTable(6318)].Value.ToString().ToUpper().IndexOf(IntegrityGuard.DecodeStringTable(6340)) >= 0)
                                {
                                    text = "";
                                }
                                if (managementObject.Properties[IntegrityGuard.DecodeStringTable(6362)] != null && managementObject.Properties[IntegrityGuard.DecodeStringTable(6392)].Value != null)
                                {
                                    // Two exact comparisons against the same kind of lookup;
                                    // either match rejects the candidate.
                                    if (managementObject.Properties[IntegrityGuard.DecodeStringTable(6422)].Value.ToString() == IntegrityGuard.DecodeStringTable(6452))
                                    {
                                        text = "";
                                    }
                                    if (managementObject.Properties[IntegrityGuard.DecodeStringTable(6462)].Value.ToString() == IntegrityGuard.DecodeStringTable(6492))
                                    {
                                        text = "";
                                    }
                                }
                                // The first candidate that survives every check ends the scan.
                                if (text.Length != 0)
                                {
                                    break;
                                }
                                text = string.Empty;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                if (text.Equals(string.Empty))
                {
                    text = "";
                }
                CachedValue1 = text;
                if (((string)CachedValue1).Length > 0)
                {
                    // Keeps the text after the last backslash: "A\B\C" yields "C", text without a
                    // backslash is kept whole, and a trailing backslash yields an empty string.
                    string[] array = ((string)CachedValue1).Split(new char[]
                    {
                        '\\'
                    });
                    CachedValue1 = array[array.Length - 1];
                }
            }
            catch
            {
                // Any failure in the query or enumeration leaves an empty cached result.
                CachedValue1 = "";
            }
            return (string)CachedValue1;
        }

        /// <summary>
        /// Follows the same scan as GetDiskDeviceName with its own class name, filter strings and
        /// cache pair, but without the upper-case substring check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetAlternateDeviceName()
        {
            if (CachedLoaded2)
            {
                return (string)CachedValue2;
            }
            CachedLoaded2 = true;
            try
            {
                string text = string.Empty;
                // foreach disposes the collection enumerator when the loop ends, as the explicit
                // using block does in GetDiskDeviceName.
                ManagementObjectCollection instances = new ManagementClass(IntegrityGuard.DecodeStringTable(6504)).GetInstances();
                foreach (ManagementObject managementObject in instances)
                {
                    try
                    {
                        if (text.Equals(string.Empty))
                        {
                            if (managementObject.Properties[IntegrityGuard.DecodeStringTable(6538)] == null || managementObject.Properties[IntegrityGuard.DecodeStringTable(6564)].Value == null)
                            {
                                continue;
                            }
                            text = managementObject.Properties[IntegrityGuard.DecodeStringTable(6590)].Value.ToString();
                            // As above, a matching substring or either exact match on the second
                            // property rejects the candidate.
                            if (text.Length > 0 && text.IndexOf(IntegrityGuard.DecodeStringTable(6616)) >= 0)
                            {
                                text = "";
                            }
                            if (managementObject.Properties[IntegrityGuard.DecodeStringTable(6634)] != null && managementObject.Properties[IntegrityGuard.DecodeStringTable(6664)].Value != null)
                            {
                                if (managementObject.Properties[IntegrityGuard.DecodeStringTable(6694)].Value.ToString() == IntegrityGuard.DecodeStringTable(6724))
                                {
                                    text = "";
                                }
                                if (managementObject.Properties[IntegrityGuard.DecodeStringTable(6734)].Value.ToString() == IntegrityGuard.DecodeStringTable(6764))
                                {
                                    text = "";
                                }
                            }
                            if (text.Length != 0)
                            {
                                break;
                            }
                            text = string.Empty;
                        }
                    }
                    catch
                    {
                    }
                }
                if (text.Equals(string.Empty))
                {
                    text = "";
                }
                CachedValue2 = text;
                if (((string)CachedValue2).Length > 0)
                {
                    string[] array = ((string)CachedValue2).Split(new char[]
                    {
                        '\\'
                    });
                    // Same last-segment reduction as GetDiskDeviceName.
                    CachedValue2 = array[array.Length - 1];
                }
            }
            catch
            {
                CachedValue2 = "";
            }
            return (string)CachedValue2;
        }

        /// <summary>
        /// Two-stage lookup: the first query collects key strings from objects that pass the null
        /// and inequality checks, then the second query's results are searched for an object whose
        /// property equals a collected key, and a trimmed property of that object is returned and
        /// cached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetDeviceDriverKey()
        {
            if (CachedLoaded3)
            {
                return (string)CachedValue3;
            }
            CachedLoaded3 = true;
            try
            {
                ArrayList arrayList = new ArrayList();
                ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(IntegrityGuard.DecodeStringTable(6776));
                using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = managementObjectSearcher.Get().GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        ManagementObject managementObject = (ManagementObject)enumerator.Current;
                        // An object is collected only when both lookups are non-null and neither
                        // compared value equals its excluded table string.
                        if (managementObject[IntegrityGuard.DecodeStringTable(6838)] != null
                            && managementObject[IntegrityGuard.DecodeStringTable(6858)] != null
                            && managementObject[IntegrityGuard.DecodeStringTable(6888)].ToString() != IntegrityGuard.DecodeStringTable(6918)
                            && managementObject[IntegrityGuard.DecodeStringTable(6928)].ToString() != IntegrityGuard.DecodeStringTable(6958))
                        {
                            arrayList.Add(managementObject[IntegrityGuard.DecodeStringTable(6970)].ToString());
                        }
                    }
                }
                managementObjectSearcher = new ManagementObjectSearcher(IntegrityGuard.DecodeStringTable(6990));
                // The collection from the second query is enumerated again for every collected
                // key, so the work grows with keys times instances.
                ManagementObjectCollection instances = managementObjectSearcher.Get();
                foreach (string text in arrayList)
                {
                    foreach (ManagementObject managementObject2 in instances)
                    {
                        if (managementObject2[IntegrityGuard.DecodeStringTable(7060)] == null)
                        {
                            continue;
                        }
                        if (managementObject2[IntegrityGuard.DecodeStringTable(7070)].ToString() != text)
                        {
                            continue;
                        }
                        if (managementObject2[IntegrityGuard.DecodeStringTable(7080)] == null)
                        {
                            continue;
                        }
                        object obj = managementObject2[IntegrityGuard.DecodeStringTable(7108)];
                        // A null, empty, or value starting with the control character 31 stops the
                        // search for this key only; the outer loop then tries the next collected
                        // key.
                        if (obj == null || obj.ToString() == string.Empty || obj.ToString()[0] == (char)31)
                        {
                            break;
                        }
                        // The first usable value is trimmed, cached and returned immediately.
                        CachedValue3 = obj.ToString().Trim();
                        return (string)CachedValue3;
                    }
                }
            }
            catch
            {
                // On failure the cached value becomes empty and the method returns an empty
                // string.
                CachedValue3 = "";
            }
            return "";
        }

        /// <summary>
        /// Caches the result of GetLinkedValue on first call, substituting a string-table value if
        /// that call throws; the flag is set first, so the call is made only once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetCachedSerialNumber()
        {
            if (!CachedLoaded4)
            {
                CachedLoaded4 = true;
                try
                {
                    CachedValue4 = GetLinkedValue();
                }
                catch
                {
                    CachedValue4 = IntegrityGuard.DecodeStringTable(7136);
                }
            }
            return (string)CachedValue4;
        }

        /// <summary>
        /// Returns the first non-empty value of a single property across the instances of a
        /// string-table class, cached in CachedValue5. Unlike the other accessors, the flag is set
        /// only after the attempt finishes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetProcessorSerial()
        {
            if (!CachedLoaded5)
            {
                try
                {
                    string text = string.Empty;
                    ManagementObjectCollection instances = new ManagementClass(IntegrityGuard.DecodeStringTable(7170)).GetInstances();
                    foreach (ManagementObject managementObject in instances)
                    {
                        // Once text is non-empty the loop breaks, so this guard matters only after
                        // an empty value or a swallowed exception.
                        if (text.Equals(string.Empty))
                        {
                            try
                            {
                                // If the property is missing or its value is null, the exception
                                // is swallowed with text still empty and the next instance is
                                // tried.
                                text = managementObject.Properties[IntegrityGuard.DecodeStringTable(7204)].Value.ToString();
                                if (text.Length != 0)
                                {
                                    break;
                                }
                                text = string.Empty;
                            }
                            catch
                            {
                            }
                        }
                    }
                    // When the outer query throws, this assignment is skipped and CachedValue5
                    // keeps its earlier value.
                    CachedValue5 = text;
                }
                catch
                {
                }
                CachedLoaded5 = true;
            }
            // An empty cached value is replaced by the empty literal before being returned.
            if ((string)CachedValue5 == string.Empty)
            {
                CachedValue5 = "";
            }
            return (string)CachedValue5;
        }
    }
}
