/*
 * Five static resolvers each read one value from the local machine through WMI, taking every class
 * name, query, property name and filter value from ResourceStrings.StringTable.GetString. Each
 * pairs a boolean flag with a static field, so after the first call later calls return the stored
 * field without querying again, even when the first attempt failed or found nothing.
 * ResolveDeviceName, ResolveAlternateDeviceName and ResolveDriveLabel walk the instances of a
 * class and keep the first non-empty value that passes their filters. ResolveAdapterAddress joins
 * the results of two searcher queries, and ResolveComputerName delegates to ResolveCacheProvider
 * with a fallback string. Exceptions are swallowed and produce an empty string or that fallback.
 */
using System;
using System.Collections;
using System.Management;
using System.Runtime.CompilerServices;

namespace App.Licensing
{
    internal sealed partial class LicenseLoader
    {
        /// <summary>
        /// Returns the first accepted property value among the instances of a WMI class, reduced to
        /// the text after its last backslash, and caches it in cachedDeviceId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static String ResolveDeviceName()
        {
            if (cachedKeyPrimaryReady)
                return (String)cachedDeviceId;
            // The flag is raised before the query, so a failing or empty lookup is cached too and
            // never retried.
            cachedKeyPrimaryReady = true;
            try
            {
                String result = String.Empty;
                ManagementClass SerialNumbers = new ManagementClass(ResourceStrings.StringTable.GetString(0x1DC6));
                ManagementObjectCollection SerialNumberCollection = SerialNumbers.GetInstances();
                // Instances are checked in enumeration order, and the first one that yields an
                // accepted non-empty value wins.
                foreach (ManagementObject SerialNumberObject in SerialNumberCollection)
                {
                    try
                    {
                        if (result == String.Empty)
                        {
                            // An instance is skipped when the property is absent or its value is
                            // null.
                            if (SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x1DE8)] == null)
                                continue;
                            if (SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x1E02)].Value == null)
                                continue;
                            result = SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x1E1C)].Value.ToString();
                            // A value that contains the filter string is rejected by blanking it,
                            // and the instance is then passed over.
                            if (result.Length > 0)
                                if (result.IndexOf(ResourceStrings.StringTable.GetString(0x1E36)) >= 0)
                                    result = "";
                            // The instance is also rejected when a second property, upper-cased,
                            // contains another filter string, so the comparison there ignores
                            // case.
                            if (SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x1E48)] != null)
                                if (SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x1E5E)].Value != null)
                                    if (SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x1E74)].Value.ToString().ToUpper().IndexOf(ResourceStrings.StringTable.GetString(0x1E8A)) >= 0)
                                        result = "";
                            if (SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x1EA0)] != null)
                                if (SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x1EBE)].Value != null)
                                {
                                    // A third property equal to either of two filter strings
                                    // rejects the instance as well, whatever its value was.
                                    if (SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x1EDC)].Value.ToString() == ResourceStrings.StringTable.GetString(0x1EFA))
                                        result = "";
                                    if (SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x1F04)].Value.ToString() == ResourceStrings.StringTable.GetString(0x1F22))
                                        result = "";
                                }
                            // A non-empty accepted value ends the loop; otherwise result is reset
                            // so the next instance is tried.
                            if (result.Length != 0)
                                break;
                            result = String.Empty;
                        }
                    }
                    catch
                    {
                    }
                }
                // Both branches of the guard that follows hold an empty string.
                if (result == String.Empty)
                    result = "";
                cachedDeviceId = result;
                if (((String)cachedDeviceId).Length > 0)
                {
                    // Only the last backslash-separated segment is kept: "A\B\C" becomes "C", and
                    // a value without a backslash stays whole.
                    String[] p = ((String)cachedDeviceId).Split('\\');
                    cachedDeviceId = p[p.Length - 1];
                }
            }
            catch
            {
                // A failure outside the per-instance handler, such as creating the class or
                // enumerating it, caches an empty string.
                cachedDeviceId = "";
            }
            return (String)cachedDeviceId;
        }

        /// <summary>
        /// Follows the same pattern as ResolveDeviceName against a different class and filter
        /// strings, with no upper-cased containment check, and caches the result in v5n5lbZAXT.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static String ResolveAlternateDeviceName()
        {
            if (altDeviceIdResolved)
                return (String)v5n5lbZAXT;
            altDeviceIdResolved = true;
            try
            {
                String result = String.Empty;
                ManagementClass SerialNumbers = new ManagementClass(ResourceStrings.StringTable.GetString(0x1F2E));
                ManagementObjectCollection SerialNumberCollection = SerialNumbers.GetInstances();
                foreach (ManagementObject SerialNumberObject in SerialNumberCollection)
                {
                    try
                    {
                        if (result == String.Empty)
                        {
                            if (SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x1F50)] == null)
                                continue;
                            if (SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x1F6A)].Value == null)
                                continue;
                            result = SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x1F84)].Value.ToString();
                            // The instance is rejected if the value contains the filter string, or
                            // if another property equals either of two filter strings.
                            if (result.Length > 0)
                                if (result.IndexOf(ResourceStrings.StringTable.GetString(0x1F9E)) >= 0)
                                    result = "";
                            if (SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x1FB0)] != null)
                                if (SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x1FCE)].Value != null)
                                {
                                    if (SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x1FEC)].Value.ToString() == ResourceStrings.StringTable.GetString(0x200A))
                                        result = "";
                                    if (SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x2014)].Value.ToString() == ResourceStrings.StringTable.GetString(0x2032))
                                        result = "";
                                }
                            if (result.Length != 0)
                                break;
                            result = String.Empty;
                        }
                    }
                    catch
                    {
                    }
                }
                if (result == String.Empty)
                    result = "";
                v5n5lbZAXT = result;
                if (((String)v5n5lbZAXT).Length > 0)
                {
                    String[] p = ((String)v5n5lbZAXT).Split('\\');
                    // Only the last backslash-separated segment is kept, as in ResolveDeviceName.
                    v5n5lbZAXT = p[p.Length - 1];
                }
            }
            catch
            {
                v5n5lbZAXT = "";
            }
            return (String)v5n5lbZAXT;
        }

        /// <summary>
        /// Collects identifiers from the results of a first query, then looks up each identifier
        /// among the objects of a second query and returns the first usable address, trimmed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static String ResolveAdapterAddress()
        {
            if (cachedKeySecondaryReady)
                return (String)cachedKeySecondary;
            cachedKeySecondaryReady = true;
            try
            {
                ArrayList usedInterfaceList = new ArrayList();
                ManagementObjectSearcher ManagementObjectSearcher = new ManagementObjectSearcher(ResourceStrings.StringTable.GetString(0x203E));
                foreach (ManagementObject physicalCard in ManagementObjectSearcher.Get())
                {
                    // Objects missing either property are skipped; the rest are kept only when two
                    // properties both differ from their filter strings.
                    if (physicalCard[ResourceStrings.StringTable.GetString(0x207C)] == null)
                        continue;
                    if (physicalCard[ResourceStrings.StringTable.GetString(0x2090)] == null)
                        continue;
                    if (physicalCard[ResourceStrings.StringTable.GetString(0x20AE)].ToString() != ResourceStrings.StringTable.GetString(0x20CC))
                        if (physicalCard[ResourceStrings.StringTable.GetString(0x20D6)].ToString() != ResourceStrings.StringTable.GetString(0x20F4))
                            usedInterfaceList.Add(physicalCard[ResourceStrings.StringTable.GetString(0x2100)].ToString());
                }
                ManagementObjectSearcher = new ManagementObjectSearcher(ResourceStrings.StringTable.GetString(0x2114));
                ManagementObjectCollection adapterConfigurations = ManagementObjectSearcher.Get();
                // For each identifier in turn the second collection is scanned again, so an
                // identifier earlier in the list takes precedence over a later one.
                foreach (String interfaceName in usedInterfaceList)
                {
                    foreach (ManagementObject physicalCard in adapterConfigurations)
                    {
                        if (physicalCard[ResourceStrings.StringTable.GetString(0x215A)] == null)
                            continue;
                        // A configuration object counts only when its property's text matches the
                        // current identifier exactly.
                        if (physicalCard[ResourceStrings.StringTable.GetString(0x2164)].ToString() != interfaceName)
                            continue;
                        if (physicalCard[ResourceStrings.StringTable.GetString(0x216E)] == null)
                            continue;
                        Object address = physicalCard[ResourceStrings.StringTable.GetString(0x218A)];
                        // A null or empty address, or one starting with the control character 31,
                        // abandons the current identifier entirely and moves to the next one,
                        // rather than trying other configuration objects for it.
                        if (address == null)
                            break;
                        if (address.ToString() == String.Empty)
                            break;
                        if (address.ToString()[0] == (char)31)
                            break;
                        // This is the only path that stores a non-empty address in
                        // cachedKeySecondary.
                        cachedKeySecondary = address.ToString().Trim();
                        return (String)cachedKeySecondary;
                    }
                }
            }
            catch
            {
                cachedKeySecondary = "";
            }
            // Reached when no identifier yields an address or an exception occurred; this call
            // then returns an empty string.
            return "";
        }

        /// <summary>
        /// Caches ResolveCacheProvider's result in rsP5LcepYl, so it is called at most once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static String ResolveComputerName()
        {
            if (cachedIvSecondaryReady)
                return (String)rsP5LcepYl;
            cachedIvSecondaryReady = true;
            try
            {
                rsP5LcepYl = ResolveCacheProvider();
            }
            catch
            {
                // An exception from ResolveCacheProvider is replaced by a fallback string from the
                // table, so this method never throws.
                rsP5LcepYl = ResourceStrings.StringTable.GetString(0x21A6);
            }
            return (String)rsP5LcepYl;
        }

        /// <summary>
        /// Unlike the other resolvers, the flag here is raised after the query, but the catch means
        /// the query is still attempted only once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static String ResolveDriveLabel()
        {
            if (!cachedSaltPrimaryReady)
            {
                try
                {
                    String result = String.Empty;
                    ManagementClass SerialNumbers = new ManagementClass(ResourceStrings.StringTable.GetString(0x21C8));
                    ManagementObjectCollection SerialNumberCollection = SerialNumbers.GetInstances();
                    // The first instance whose property yields non-empty text ends the scan.
                    foreach (ManagementObject SerialNumberObject in SerialNumberCollection)
                    {
                        if (result == String.Empty)
                        {
                            try
                            {
                                // A missing property or null Value throws inside this try, so that
                                // instance is passed over and the next one tried.
                                result = SerialNumberObject.Properties[ResourceStrings.StringTable.GetString(0x21EA)].Value.ToString();
                                if (result.Length != 0)
                                    break;
                                result = String.Empty;
                            }
                            catch
                            {
                            }
                        }
                    }
                    // If creating or enumerating the class throws, this assignment is skipped and
                    // cachedDriveLabel keeps its earlier value.
                    cachedDriveLabel = result;
                }
                catch
                {
                }
                cachedSaltPrimaryReady = true;
            }
            if ((String)cachedDriveLabel == String.Empty)
                cachedDriveLabel = "";
            return (String)cachedDriveLabel;
        }
    }
}
