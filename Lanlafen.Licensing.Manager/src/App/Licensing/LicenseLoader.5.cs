/*
 * Returns machine-identifying strings, most of them read from WMI instances, with class and
 * property names taken from ResourceStrings.StringTable by index. Most getters keep the result in
 * a static field and set a matching ready flag, so the work runs on the first call and later calls
 * return the stored value. Query errors are swallowed, so a failed lookup yields an empty string
 * rather than an exception. QueryWmiPropertyFallback, ReadHostIdentifier and BuildSystemSummary
 * combine results from other members of this partial class, and the flag is set even after a
 * failure, so that call is never retried.
 */
using System.Text;
using System.Management;
using System.Runtime.CompilerServices;

namespace App.Licensing
{
    sealed partial class LicenseLoader
    {
        /// <summary>
        /// NoInlining keeps each getter as its own call frame, so the JIT never folds it into its
        /// callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static private string QueryFirstPropertyValue()
        {
            // The flag is set only after the query attempt ends, whether it succeeded or not. A
            // machine where the query fails caches an empty string and never queries again.
            if (!cachedSaltSecondaryReady)
            {
                string result = string.Empty;
                try
                {
                    if (AreStringsEqual(result, string.Empty))
                    {
                        // The WMI class name comes from the string table, so the class queried can
                        // only be read from that table entry.
                        ManagementClass managementClass = new ManagementClass(ResourceStrings.StringTable.GetString(8708));
                        ManagementObjectCollection instances = (ManagementObjectCollection)GetManagementInstances(managementClass);
                        ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(instances);
                        try
                        {
                            // Takes the first instance whose property converts to a non-empty
                            // string. For example, if the first instance yields "" and the second
                            // yields "X1", the result is "X1" and the loop stops.
                            while (MoveNextObject(enumerator))
                            {
                                ManagementObject item = (ManagementObject)GetCurrentObject(enumerator);
                                if (AreStringsEqual(result, string.Empty))
                                {
                                    try
                                    {
                                        // A missing property or a null value throws here. The
                                        // inner catch swallows it, and the loop moves on to the
                                        // next instance.
                                        result = GetPropertyValue(GetPropertyByName(GetObjectProperties(item), ResourceStrings.StringTable.GetString(8750))).ToString();
                                        if (GetStringLength(result) != 0)
                                        {
                                            break;
                                        }
                                        // Reset so the empty-check on the next instance still
                                        // passes and the search goes on.
                                        result = string.Empty;
                                    }
                                    catch { }
                                }
                            }
                        }
                        finally
                        {
                            // Disposing in finally releases the WMI enumerator when the loop
                            // breaks early and when a read throws.
                            if (enumerator != null)
                            {
                                DisposeObject(enumerator);
                            }
                        }
                    }
                }
                catch { }
                // This sits outside the try, so an exception anywhere in the query still stores
                // whatever result held, normally the empty string.
                cachedFirstValue = result;
                cachedSaltSecondaryReady = true;
            }
            if (AreStringsEqual(cachedFirstValue, string.Empty))
            {
                cachedFirstValue = "";
            }
            return (string)cachedFirstValue;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        static private string QueryWmiPropertyValue()
        {
            // Unlike QueryFirstPropertyValue, the cache field is written inside the try. A query
            // that throws leaves cachedBufferPrimary unchanged, but the ready flag is still set.
            if (!cachedBufferPrimaryReady)
            {
                try
                {
                    string result = string.Empty;
                    ManagementClass managementClass = new ManagementClass(ResourceStrings.StringTable.GetString(8778));
                    ManagementObjectCollection instances = (ManagementObjectCollection)GetManagementInstances(managementClass);
                    ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(instances);
                    try
                    {
                        while (MoveNextObject(enumerator))
                        {
                            ManagementObject item = (ManagementObject)GetCurrentObject(enumerator);
                            // The loop leaves at the start of the iteration after a match, so one
                            // extra MoveNext runs before the break.
                            if (!AreStringsEqual(result, string.Empty))
                            {
                                break;
                            }
                            try
                            {
                                // An instance qualifies only if the first property is non-null,
                                // the second unboxes to true and the third is non-null. If the
                                // second is null or not a bool, the cast throws and the inner
                                // catch skips that instance.
                                if (GetObjectProperty(item, ResourceStrings.StringTable.GetString(8848)) != null
                                    && (bool)GetObjectProperty(item, ResourceStrings.StringTable.GetString(8870))
                                    && GetObjectProperty(item, ResourceStrings.StringTable.GetString(8892)) != null)
                                {
                                    result = GetObjectProperty(item, ResourceStrings.StringTable.GetString(8916)).ToString();
                                    // Removes every occurrence of the string-table text from the
                                    // value, so the stored identifier holds no such separators.
                                    result = (string)ReplaceText(result, ResourceStrings.StringTable.GetString(8940), "");
                                }
                            }
                            catch { }
                        }
                    }
                    finally
                    {
                        if (enumerator != null)
                        {
                            DisposeObject(enumerator);
                        }
                    }
                    cachedBufferPrimary = result;
                }
                catch { }
                cachedBufferPrimaryReady = true;
            }
            if (AreStringsEqual(cachedBufferPrimary, string.Empty))
            {
                cachedBufferPrimary = "";
            }
            return (string)cachedBufferPrimary;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        static private string QueryWmiPropertyFallback()
        {
            if (!cachedBufferSecondaryReady)
            {
                try
                {
                    // A value from GetPageStore takes priority, and WMI is queried only when that
                    // value has zero length.
                    string result = (string)GetPageStore();
                    if (GetStringLength(result) == 0)
                    {
                        result = string.Empty;
                        ManagementClass managementClass = new ManagementClass(ResourceStrings.StringTable.GetString(8946));
                        ManagementObjectCollection instances = (ManagementObjectCollection)GetManagementInstances(managementClass);
                        ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(instances);
                        try
                        {
                            while (MoveNextObject(enumerator))
                            {
                                ManagementObject item = (ManagementObject)GetCurrentObject(enumerator);
                                if (!AreStringsEqual(result, string.Empty))
                                {
                                    break;
                                }
                                try
                                {
                                    // Same filter as QueryWmiPropertyValue, with one more
                                    // condition: the fourth property must also convert to a
                                    // non-empty string. An instance with a blank value is passed
                                    // over, and it does not end the search.
                                    if (GetObjectProperty(item, ResourceStrings.StringTable.GetString(9016)) != null
                                        && (bool)GetObjectProperty(item, ResourceStrings.StringTable.GetString(9038))
                                        && GetObjectProperty(item, ResourceStrings.StringTable.GetString(9060)) != null
                                        && GetStringLength(GetObjectProperty(item, ResourceStrings.StringTable.GetString(9084)).ToString()) > 0)
                                    {
                                        // The value is upper-cased before the removal step, so the
                                        // removed text is matched against the upper-cased form.
                                        result = (string)ToUpperCase(GetObjectProperty(item, ResourceStrings.StringTable.GetString(9108)).ToString());
                                        result = (string)ReplaceText(result, ResourceStrings.StringTable.GetString(9132), "");
                                    }
                                }
                                catch { }
                            }
                        }
                        finally
                        {
                            if (enumerator != null)
                            {
                                DisposeObject(enumerator);
                            }
                        }
                    }
                    // Stores either the GetPageStore value or the WMI result. Both sit inside the
                    // try, so a throw leaves the field unchanged.
                    cachedBufferSecondary = result;
                }
                catch { }
                cachedBufferSecondaryReady = true;
            }
            if (AreStringsEqual(cachedBufferSecondary, string.Empty))
            {
                cachedBufferSecondary = "";
            }
            return (string)cachedBufferSecondary;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        static private string ReadHostIdentifier()
        {
            if (!cachedStreamPrimaryReady)
            {
                try
                {
                    // Joins ReadCacheEntry and ReadStoreValue around a separator from the string
                    // table. If either getter throws, the field keeps its earlier value and the
                    // flag is still set.
                    cachedHostIdentifier = ConcatThreeStrings(ReadCacheEntry(), ResourceStrings.StringTable.GetString(9138), ReadStoreValue());
                }
                catch { }
                cachedStreamPrimaryReady = true;
            }
            if (AreStringsEqual(cachedHostIdentifier, string.Empty))
            {
                cachedHostIdentifier = "";
            }
            return (string)cachedHostIdentifier;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        static private string BuildSystemSummary()
        {
            if (!cachedStreamSecondaryReady)
            {
                try
                {
                    // Five-part layout: first value, separator, second value, separator, third
                    // value. The first two values are the same ones ReadHostIdentifier joins, and
                    // CreateDefaultStore is appended as the third.
                    string[] parts = new string[5];
                    parts[0] = (string)ReadCacheEntry();
                    parts[1] = ResourceStrings.StringTable.GetString(9144);
                    parts[2] = (string)ReadStoreValue();
                    parts[3] = ResourceStrings.StringTable.GetString(9150);
                    parts[4] = (string)CreateDefaultStore();
                    // Written only if every part was built; a throw from any getter skips the
                    // assignment.
                    cachedStreamSecondary = ConcatStrings(parts);
                }
                catch { }
                cachedStreamSecondaryReady = true;
            }
            if (AreStringsEqual(cachedStreamSecondary, string.Empty))
            {
                cachedStreamSecondary = "";
            }
            return (string)cachedStreamSecondary;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        static private string LoadDeferredValue()
        {
            // There is no try here, so an exception from FetchCachedPage reaches the caller with
            // the flag still false, and the next call tries again.
            if (!cachedTransformPrimaryReady)
            {
                cachedDeferredValue = FetchCachedPage();
                cachedTransformPrimaryReady = true;
            }
            return (string)cachedDeferredValue;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        static private string QueryWmiStringValue()
        {
            // Nothing is cached, so every call runs the WMI query again.
            string value;
            try
            {
                string result = string.Empty;
                ManagementClass managementClass = new ManagementClass(ResourceStrings.StringTable.GetString(9156));
                ManagementObjectCollection instances = (ManagementObjectCollection)GetManagementInstances(managementClass);
                ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(instances);
                try
                {
                    while (MoveNextObject(enumerator))
                    {
                        ManagementObject item = (ManagementObject)GetCurrentObject(enumerator);
                        try
                        {
                            // The property must exist in the instance's property collection and
                            // hold a non-null value. A third entry is then read as the result. All
                            // three names come from separate string-table entries.
                            if (GetPropertyByName(GetObjectProperties(item), ResourceStrings.StringTable.GetString(9190)) != null
                                && GetPropertyValue(GetPropertyByName(GetObjectProperties(item), ResourceStrings.StringTable.GetString(9208))) != null
                                && AreStringsEqual(result, string.Empty))
                            {
                                // An empty string from ToString does not end the search; result is
                                // cleared and the next instance is checked.
                                result = GetPropertyValue(GetPropertyByName(GetObjectProperties(item), ResourceStrings.StringTable.GetString(9226))).ToString();
                                if (GetStringLength(result) != 0)
                                {
                                    break;
                                }
                                result = string.Empty;
                            }
                        }
                        catch { }
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        DisposeObject(enumerator);
                    }
                }
                // When no instance gave a non-empty value, the method returns an empty string.
                if (AreStringsEqual(result, string.Empty))
                {
                    result = "";
                }
                value = result;
            }
            catch
            {
                // Any failure outside the per-instance catch returns an empty string, for example
                // when the class cannot be opened or enumerated.
                value = "";
            }
            return value;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        static private string GetResolvedValue()
        {
            // Same lazy pattern as LoadDeferredValue: an exception from LoadPageList propagates
            // and leaves the flag unset, so a later call retries.
            if (!cachedTransformSecondaryReady)
            {
                cachedResolvedValue = LoadPageList();
                cachedTransformSecondaryReady = true;
            }
            return (string)cachedResolvedValue;
        }


        /// <summary>
        /// Same shape as QueryWmiStringValue but checks result first, so once a value is found the
        /// remaining instances are still enumerated but not read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static private string QueryWmiAlternateValue()
        {
            string value;
            try
            {
                string result = string.Empty;
                ManagementClass managementClass = new ManagementClass(ResourceStrings.StringTable.GetString(9244));
                ManagementObjectCollection instances = (ManagementObjectCollection)GetManagementInstances(managementClass);
                ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(instances);
                try
                {
                    while (MoveNextObject(enumerator))
                    {
                        ManagementObject item = (ManagementObject)GetCurrentObject(enumerator);
                        try
                        {
                            // Checking that result is still empty first skips the property reads
                            // on later instances.
                            if (AreStringsEqual(result, string.Empty)
                                && GetPropertyByName(GetObjectProperties(item), ResourceStrings.StringTable.GetString(9278)) != null
                                && GetPropertyValue(GetPropertyByName(GetObjectProperties(item), ResourceStrings.StringTable.GetString(9306))) != null)
                            {
                                // The value is converted with ToString as it is, with no removal
                                // or case change, unlike QueryWmiPropertyValue and
                                // QueryWmiPropertyFallback.
                                result = GetPropertyValue(GetPropertyByName(GetObjectProperties(item), ResourceStrings.StringTable.GetString(9334))).ToString();
                                if (GetStringLength(result) != 0)
                                {
                                    break;
                                }
                                result = string.Empty;
                            }
                        }
                        catch { }
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        DisposeObject(enumerator);
                    }
                }
                // An empty result is returned as an empty string, matching the failure path below.
                if (AreStringsEqual(result, string.Empty))
                {
                    result = "";
                }
                value = result;
            }
            catch
            {
                value = "";
            }
            return value;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        static private string ReadDeferredSetting()
        {
            // ReadPageCount runs at most once after it succeeds. If it throws, the flag stays
            // false and the next call runs it again.
            if (!cachedCipherPrimaryReady)
            {
                cachedCipherPrimary = ReadPageCount();
                cachedCipherPrimaryReady = true;
            }
            return (string)cachedCipherPrimary;
        }
    }
}
