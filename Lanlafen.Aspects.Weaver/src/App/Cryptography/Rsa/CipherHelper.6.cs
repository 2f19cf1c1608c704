/*
 * Collects machine-specific strings from WMI and combines them. Most of the methods cache their
 * result in a pair of static fields: a value and a loaded flag. After the first call, the work is
 * not run again. Each WMI reader builds a ManagementClass from a resource string id, walks its
 * instances and keeps the first non-empty property value. Every exception in a reader is caught,
 * so a failed query gives an empty or earlier string instead of throwing. BuildSourcePair and
 * BuildCompositeKey join resolved sources with resource separators, and the GetLazyValue methods
 * memoize further Resolve sources.
 */
using System.Runtime.CompilerServices;
using System.Management;

namespace App.Cryptography.Rsa
{
    internal sealed partial class CipherHelper
    {
        /// <summary>
        /// Returns the first non-empty value of one property across the instances of one WMI class
        /// and caches it in cachedBufferA. The loaded flag is set even when the query throws, so a
        /// failed lookup is never retried and the cached result stays empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ReadWmiPropertyFirst()
        {
            if (!cachedBufferALoaded)
            {
                string motherboardSerialNumber = string.Empty;

                try
                {
                    if (motherboardSerialNumber == string.Empty)
                    {
                        ManagementClass management = new ManagementClass(ResourceStrings.Strings.GetString(5300));
                        ManagementObjectCollection moc = (ManagementObjectCollection)GetManagementInstances(management);
                        foreach (ManagementObject mo in moc)
                        {
                            // If GetLength throws after a non-empty value was assigned, the inner
                            // catch keeps the loop going, and this check stops later instances
                            // from overwriting that value.
                            if (motherboardSerialNumber == string.Empty)
                            {
                                try
                                {
                                    // Any exception in this chain, such as ToString on a null
                                    // value, is caught below, and only this instance is skipped.
                                    motherboardSerialNumber = GetPropertyValue(GetPropertyByName(GetObjectProperties(mo), ResourceStrings.Strings.GetString(5342))).ToString();

                                    if (GetLength(motherboardSerialNumber) != 0)
                                        break;

                                    // A zero-length result is reset so the next instance is tried.
                                    // For example, instances giving "" and then "X" end with "X".
                                    motherboardSerialNumber = string.Empty;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                catch
                {
                }

                // This runs after the try, so a failed query still caches the empty string, and
                // the flag below stops the query from running again.
                cachedBufferA = motherboardSerialNumber;
                cachedBufferALoaded = true;
            }

            if (IsEqualString(cachedBufferA, string.Empty))
                cachedBufferA = "";

            return (string)cachedBufferA;
        }

        /// <summary>
        /// Works like ReadWmiPropertyFirst on another WMI class, but with filters. An instance
        /// counts only if one property is non-null, a second is true and a third is non-null. A
        /// fourth property is then read as text, and a resource string is removed from it. The loop
        /// ends at the first instance that leaves a non-empty result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ReadWmiPropertyConcat()
        {
            if (!cachedBufferBLoaded)
            {
                try
                {
                    string hddSerialNumber = string.Empty;
                    ManagementClass management = new ManagementClass(ResourceStrings.Strings.GetString(5370));
                    ManagementObjectCollection moc = (ManagementObjectCollection)GetManagementInstances(management);
                    foreach (ManagementObject mo in moc)
                    {
                        if (hddSerialNumber != string.Empty)
                            break;

                        try
                        {
                            if (GetPropertyValue(mo, ResourceStrings.Strings.GetString(5440)) != null) {
                                // The cast throws if the value is null or not a bool. The catch
                                // then skips the instance, so such instances are treated like
                                // false.
                                if (!(bool)GetPropertyValue(mo, ResourceStrings.Strings.GetString(5462)))
                                    continue;

                                if (GetPropertyValue(mo, ResourceStrings.Strings.GetString(5484)) == null)
                                    continue;

                                hddSerialNumber = GetPropertyValue(mo, ResourceStrings.Strings.GetString(5508)).ToString();

                                // If removing the text leaves the value empty, the test at the top
                                // of the loop lets the next instance be tried.
                                hddSerialNumber = (string)ReplaceText(hddSerialNumber, ResourceStrings.Strings.GetString(5532), "");
                            }
                        }
                        catch
                        {
                        }
                    }

                    // This runs only if the whole query succeeds. After an outer exception,
                    // cachedBufferB keeps its earlier value, but the flag below still marks it
                    // loaded.
                    cachedBufferB = hddSerialNumber;
                }
                catch
                {
                }

                cachedBufferBLoaded = true;
            }

            if (IsEqualString(cachedBufferB, string.Empty))
                cachedBufferB = "";

            return (string)cachedBufferB;
        }

        /// <summary>
        /// Returns a cached name. When GetResourceValue gives text of nonzero length, that text is
        /// used. Otherwise the name comes from the first WMI instance that passes the filters,
        /// upper-cased and with a resource string removed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ReadWmiPropertyCompared()
        {
            if (!cachedStreamALoaded)
            {
                try
                {
                    string netName = (string)GetResourceValue();

                    // WMI is queried only when GetResourceValue gives zero length. Resetting to
                    // string.Empty gives the break test in the loop a known starting value.
                    if (GetLength(netName) == 0) {
                        netName = string.Empty;

                        ManagementClass management = new ManagementClass(ResourceStrings.Strings.GetString(5538));
                        ManagementObjectCollection moc = (ManagementObjectCollection)GetManagementInstances(management);

                        foreach (ManagementObject mo in moc)
                        {
                            if (netName != string.Empty)
                                break;

                            try {
                                if (GetPropertyValue(mo, ResourceStrings.Strings.GetString(5608)) != null) {
                                    if (!(bool)GetPropertyValue(mo, ResourceStrings.Strings.GetString(5630)))
                                        continue;

                                    if (GetPropertyValue(mo, ResourceStrings.Strings.GetString(5652)) == null)
                                        continue;

                                    // Instances where this property has zero-length text are
                                    // skipped, so they never produce a result.
                                    if (GetLength(GetPropertyValue(mo, ResourceStrings.Strings.GetString(5676)).ToString()) <= 0)
                                        continue;

                                    netName = (string)ToUpperCase(GetPropertyValue(mo, ResourceStrings.Strings.GetString(5700)).ToString());

                                    netName = (string)ReplaceText(netName, ResourceStrings.Strings.GetString(5724), "");
                                }
                            }
                            catch {
                            }
                        }
                    }

                    // As with cachedBufferB, an outer exception skips this assignment while the
                    // flag is still set.
                    cachedStreamA = netName;
                }
                catch
                {
                }

                cachedStreamALoaded = true;
            }

            if (IsEqualString(cachedStreamA, string.Empty))
                cachedStreamA = "";

            return (string)cachedStreamA;
        }

        /// <summary>
        /// Caches ResolveFirstSource and ResolveSecondSource joined with a resource separator. If
        /// either source throws, cachedStreamB is left as it was, and the flag still marks it
        /// loaded, so the failure is not retried.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string BuildSourcePair()
        {
            if (!cachedStreamBLoaded)
            {
                try
                {
                    cachedStreamB = ConcatThreeStrings(ResolveFirstSource(), ResourceStrings.Strings.GetString(5730), ResolveSecondSource());
                }
                catch
                {
                }
                cachedStreamBLoaded = true;
            }

            if (IsEqualString(cachedStreamB, string.Empty))
                cachedStreamB = "";

            return (string)cachedStreamB;
        }

        /// <summary>
        /// Fills a five-element array that alternates three resolved sources with two resource
        /// separators, then joins it with ConcatStrings. The caching and failure rules are the same
        /// as in BuildSourcePair.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string BuildCompositeKey()
        {
            if (!cachedHeaderALoaded)
            {
                try {
                    string[] e = new string[5];

                    e[0] = (string)ResolveFirstSource();
                    e[1] = ResourceStrings.Strings.GetString(5736);
                    e[2] = (string)ResolveSecondSource();
                    e[3] = ResourceStrings.Strings.GetString(5742);
                    e[4] = (string)ResolveThirdSource();

                    cachedHeaderA = ConcatStrings(e);
                }
                catch {
                }

                cachedHeaderALoaded = true;
            }

            if (IsEqualString(cachedHeaderA, string.Empty))
                cachedHeaderA = "";

            return (string)cachedHeaderA;
        }

        /// <summary>
        /// Memoizes ResolveFourthSource with no try block. An exception from it propagates and
        /// leaves cachedHeaderBLoaded false, so the next call tries again. Unlike the methods
        /// above, this one does not normalize the empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetLazyValueOne()
        {
            if (!cachedHeaderBLoaded)
            {
                cachedHeaderB = ResolveFourthSource();

                cachedHeaderBLoaded = true;
            }

            return (string)cachedHeaderB;
        }

        /// <summary>
        /// Not cached, so the WMI query runs on every call. An instance counts only if the property
        /// looked up by name exists and a second property's value is non-null. The first non-empty
        /// value of a third property is returned, and an exception outside the per-instance catch
        /// returns an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ReadWmiPropertyDirect()
        {
            try {
                string physicalMediaSerialNumber = string.Empty;

                ManagementClass management = new ManagementClass(ResourceStrings.Strings.GetString(5748));
                ManagementObjectCollection moc = (ManagementObjectCollection)GetManagementInstances(management);

                foreach (ManagementObject mo in moc)
                {
                    try {
                        if (GetPropertyByName(GetObjectProperties(mo), ResourceStrings.Strings.GetString(5782)) != null) {
                            if (GetPropertyValue(GetPropertyByName(GetObjectProperties(mo), ResourceStrings.Strings.GetString(5800))) == null)
                                continue;

                            // Once a value is held, later instances are skipped with continue
                            // rather than break, so enumeration runs to the end. This happens only
                            // when GetLength threw after a non-empty value was assigned.
                            if (physicalMediaSerialNumber != string.Empty)
                                continue;

                            physicalMediaSerialNumber = GetPropertyValue(GetPropertyByName(GetObjectProperties(mo), ResourceStrings.Strings.GetString(5818))).ToString();

                            if (GetLength(physicalMediaSerialNumber) != 0)
                                break;

                            physicalMediaSerialNumber = string.Empty;
                        }
                    }
                    catch {
                    }
                }

                if (physicalMediaSerialNumber == string.Empty)
                {
                    physicalMediaSerialNumber = "";
                }

                return physicalMediaSerialNumber;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Same memoization as GetLazyValueOne, using ResolveFifthSource and cachedTagA. Exceptions
        /// propagate and leave the flag unset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetLazyValueTwo()
        {
            if (!cachedTagALoaded)
            {
                cachedTagA = ResolveFifthSource();

                cachedTagALoaded = true;
            }

            return (string)cachedTagA;
        }

        /// <summary>
        /// The uncached counterpart of ReadWmiPropertyDirect for another WMI class. It requires the
        /// named property to exist and a second property to be non-null, keeps the first non-empty
        /// value, and returns an empty string on any outer failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ReadWmiPropertyAlt()
        {
            try
            {
                string baseBoardSerialNumber = string.Empty;

                ManagementClass management = new ManagementClass(ResourceStrings.Strings.GetString(5836));
                ManagementObjectCollection moc = (ManagementObjectCollection)GetManagementInstances(management);

                foreach (ManagementObject mo in moc)
                {
                    try {
                        if (baseBoardSerialNumber == string.Empty)
                        {
                            if (GetPropertyByName(GetObjectProperties(mo), ResourceStrings.Strings.GetString(5870)) == null)
                                continue;

                            if (GetPropertyValue(GetPropertyByName(GetObjectProperties(mo), ResourceStrings.Strings.GetString(5898))) == null)
                                continue;

                            baseBoardSerialNumber = GetPropertyValue(GetPropertyByName(GetObjectProperties(mo), ResourceStrings.Strings.GetString(5926))).ToString();

                            if (GetLength(baseBoardSerialNumber) != 0)
                                break;

                            baseBoardSerialNumber = string.Empty;
                        }
                    }
                    catch {
                    }
                }

                if (baseBoardSerialNumber == string.Empty)
                {
                    baseBoardSerialNumber = "";
                }

                return baseBoardSerialNumber;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Memoizes ResolveSixthSource in cachedTagB. Exceptions propagate and leave
        /// cachedTagBLoaded false, so a later call retries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetLazyValueThree()
        {
            if (!cachedTagBLoaded)
            {
                cachedTagB = ResolveSixthSource();

                cachedTagBLoaded = true;
            }

            return (string)cachedTagB;
        }
    }
}
