/*
 * Reads machine identifiers through WMI (System.Management) and caches each in static fields of
 * this partial class, so each getter performs its query once per process. Every getter first
 * checks its own flag and, once it is set, returns the matching cached field. The first two
 * getters scan the instances of a WMI class for the first property value that passes several
 * rejection tests, then keep only the text after its last backslash. GetMatchedDriveValue joins
 * the results of two searcher queries on a shared key, GetCachedSystemId wraps GetHelperValue with
 * a looked-up fallback, and GetSerialNumber takes the first non-empty property value.
 */
using System;
using System.Collections;
using System.Management;
using System.Runtime.CompilerServices;

namespace App.Licensing
{
    internal sealed partial class Crc32Support
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetPrimaryDeviceName()
        {
            // isReady is set before any querying, so a query that throws or finds nothing is not
            // retried; later calls get whatever labelText holds.
            if (isReady)
                return (string)labelText;
            isReady = true;
            try
            {
                var serial = string.Empty;

                var mc = new ManagementClass(StringTable.Lookup.gx1Jhg4vKT(4254));
                var moc = mc.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    try
                    {
                        // Once a value is accepted the loop breaks below, so this guard only skips
                        // instances if that break is bypassed.
                        if (serial != string.Empty)
                        {
                            continue;
                        }
                        // Instances missing the property, or whose value is null, are skipped
                        // without touching serial.
                        if (mo.Properties[StringTable.Lookup.gx1Jhg4vKT(4288)] == null || mo.Properties[StringTable.Lookup.gx1Jhg4vKT(4314)].Value == null)
                        {
                            continue;
                        }

                        serial = mo.Properties[StringTable.Lookup.gx1Jhg4vKT(4340)].Value.ToString();

                        // A candidate containing the looked-up substring is rejected by blanking
                        // it; the checks below can blank it further but never restore it.
                        if (serial.Length > 0 && serial.IndexOf(StringTable.Lookup.gx1Jhg4vKT(4366)) >= 0)
                        {
                            serial = "";
                        }

                        // The second property is upper-cased before the substring test, so that
                        // test ignores the property's case.
                        if (mo.Properties[StringTable.Lookup.gx1Jhg4vKT(4384)] != null
                            && mo.Properties[StringTable.Lookup.gx1Jhg4vKT(4406)].Value != null
                            && mo.Properties[StringTable.Lookup.gx1Jhg4vKT(4428)].Value.ToString().ToUpper().IndexOf(StringTable.Lookup.gx1Jhg4vKT(4450)) >= 0)
                        {
                            serial = "";
                        }

                        // Two exact, case-sensitive comparisons against looked-up values; either
                        // match rejects the candidate.
                        if (mo.Properties[StringTable.Lookup.gx1Jhg4vKT(4472)] != null && mo.Properties[StringTable.Lookup.gx1Jhg4vKT(4502)].Value != null)
                        {
                            if (mo.Properties[StringTable.Lookup.gx1Jhg4vKT(4532)].Value.ToString() == StringTable.Lookup.gx1Jhg4vKT(4562))
                            {
                                serial = "";
                            }
                            if (mo.Properties[StringTable.Lookup.gx1Jhg4vKT(4572)].Value.ToString() == StringTable.Lookup.gx1Jhg4vKT(4602))
                            {
                                serial = "";
                            }
                        }

                        // The first candidate that survives every rejection ends the scan.
                        if (serial.Length != 0)
                        {
                            break;
                        }

                        // A rejected candidate is reset so the next instance starts clean; an
                        // exception thrown while reading one instance is swallowed and that
                        // instance is skipped.
                        serial = string.Empty;
                    }
                    catch
                    {
                    }
                }


                if (serial == string.Empty)
                {
                    serial = "";
                }

                labelText = serial;

                if (serial.Length > 0)
                {
                    // Only the last backslash-separated segment is kept, e.g. "A\B\C" becomes "C";
                    // a value with no backslash is kept whole.
                    var strParts = serial.Split('\\');
                    labelText = strParts[strParts.Length - 1];
                }
            }
            catch
            {
                // Any failure creating or enumerating the class caches an empty string.
                labelText = "";
            }

            return (string)labelText;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetSecondaryDeviceName()
        {
            // Same scheme as GetPrimaryDeviceName on a different class and property set, but
            // without the upper-cased substring test.
            if (isLoaded)
            {
                return (string)titleText;
            }
            isLoaded = true;

            try
            {
                var serial = string.Empty;

                var mc = new ManagementClass(StringTable.Lookup.gx1Jhg4vKT(4614));
                var moc = mc.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    try
                    {
                        if (serial != string.Empty)
                        {
                            continue;
                        }
                        if (mo.Properties[StringTable.Lookup.gx1Jhg4vKT(4648)] == null || mo.Properties[StringTable.Lookup.gx1Jhg4vKT(4674)].Value == null)
                        {
                            continue;
                        }
                        serial = mo.Properties[StringTable.Lookup.gx1Jhg4vKT(4700)].Value.ToString();

                        // Candidates containing the looked-up substring are rejected.
                        if (serial.Length > 0 && serial.IndexOf(StringTable.Lookup.gx1Jhg4vKT(4726)) >= 0)
                        {
                            serial = "";
                        }

                        if (mo.Properties[StringTable.Lookup.gx1Jhg4vKT(4744)] != null && mo.Properties[StringTable.Lookup.gx1Jhg4vKT(4774)].Value != null)
                        {
                            if (mo.Properties[StringTable.Lookup.gx1Jhg4vKT(4804)].Value.ToString() == StringTable.Lookup.gx1Jhg4vKT(4834))
                            {
                                serial = "";
                            }
                            if (mo.Properties[StringTable.Lookup.gx1Jhg4vKT(4844)].Value.ToString() == StringTable.Lookup.gx1Jhg4vKT(4874))
                            {
                                serial = "";
                            }
                        }

                        // The first surviving candidate ends the scan; titleText is then trimmed
                        // to its last backslash segment below.
                        if (serial.Length != 0)
                        {
                            break;
                        }

                        serial = string.Empty;
                    }
                    catch
                    {
                    }
                }


                if (serial == string.Empty)
                {
                    serial = "";
                }

                titleText = serial;

                if (serial.Length > 0)
                {
                    var strParts = serial.Split('\\');
                    titleText = strParts[strParts.Length - 1];
                }
            }
            catch
            {
                titleText = "";
            }

            return (string)titleText;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetMatchedDriveValue()
        {
            if (Xy4slIGSEN)
            {
                return (string)captionText;
            }
            // The flag is set before querying, so a failed or unmatched lookup is not repeated on
            // later calls.
            Xy4slIGSEN = true;

            try
            {
                // First pass collects key values, skipping entries missing either of two
                // properties or whose properties equal either looked-up exclusion value.
                var arrSerialNumbers = new ArrayList();
                var searcher = new ManagementObjectSearcher(StringTable.Lookup.gx1Jhg4vKT(4886));
                foreach (ManagementObject mo in searcher.Get())
                {
                    if (mo[StringTable.Lookup.gx1Jhg4vKT(4948)] == null || mo[StringTable.Lookup.gx1Jhg4vKT(4968)] == null)
                        continue;
                    if (mo[StringTable.Lookup.gx1Jhg4vKT(4998)].ToString() == StringTable.Lookup.gx1Jhg4vKT(5028))
                        continue;
                    if (mo[StringTable.Lookup.gx1Jhg4vKT(5038)].ToString() == StringTable.Lookup.gx1Jhg4vKT(5068))
                        continue;
                    arrSerialNumbers.Add(mo[StringTable.Lookup.gx1Jhg4vKT(5080)].ToString());
                }

                // The second query's collection is fetched once and enumerated again for every key
                // collected above.
                var searcher1 = new ManagementObjectSearcher(StringTable.Lookup.gx1Jhg4vKT(5100));
                var collection = searcher1.Get();
                foreach (string result in arrSerialNumbers)
                {
                    foreach (ManagementObject mo in collection)
                    {
                        if (mo[StringTable.Lookup.gx1Jhg4vKT(5170)] == null)
                            continue;

                        var matchValue = mo[StringTable.Lookup.gx1Jhg4vKT(5180)].ToString();
                        // Only records whose looked-up property equals the current key are
                        // considered.
                        if (matchValue != result)
                            continue;

                        if (mo[StringTable.Lookup.gx1Jhg4vKT(5190)] == null)
                            continue;

                        var serialNumber = mo[StringTable.Lookup.gx1Jhg4vKT(5218)];
                        // An empty value, or one starting with the U+001F control character,
                        // abandons this key and moves to the next key.
                        if (serialNumber == null || serialNumber.ToString() == string.Empty || serialNumber.ToString()[0] == '\u001f')
                            break;

                        // The first usable match, in the order keys were collected, is trimmed,
                        // cached and returned.
                        captionText = serialNumber.ToString().Trim();
                        return (string)captionText;
                    }
                }
            }
            catch
            {
                captionText = "";
            }

            // When no key matches, an empty string is returned and captionText is left as it was.
            return "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetCachedSystemId()
        {
            if (isVisible)
            {
                // The result of GetHelperValue is computed once and reused.
                return (string)noteText;
            }
            isVisible = true;

            try
            {
                noteText = GetHelperValue();
            }
            catch
            {
                // If GetHelperValue throws, a looked-up fallback string is cached instead of an
                // empty one.
                noteText = StringTable.Lookup.gx1Jhg4vKT(5246);
            }

            return (string)noteText;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetSerialNumber()
        {
            // Unlike the other getters, isCached is set only after the attempt, but the outer
            // catch still reaches that line, so the query runs once.
            if (!isCached)
            {
                try
                {
                    var text = string.Empty;

                    var mc = new ManagementClass(StringTable.Lookup.gx1Jhg4vKT(5280));
                    var moc = mc.GetInstances();

                    foreach (ManagementObject mo in moc)
                    {
                        if (text != string.Empty)
                        {
                            continue;
                        }
                        try
                        {
                            // A null property value throws here; the catch skips that instance and
                            // text stays empty for the next one.
                            text = mo.Properties[StringTable.Lookup.gx1Jhg4vKT(5314)].Value.ToString();
                            if (text.Length != 0)
                                break;

                            text = string.Empty;
                        }
                        catch
                        {
                        }
                    }

                    // If creating or enumerating the class throws, this assignment is skipped and
                    // prefixText keeps its previous value.
                    prefixText = text;
                }
                catch
                {
                }


                isCached = true;
            }

            return (string)prefixText;
        }
    }
}
