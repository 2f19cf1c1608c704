/*
 * Reads a license document obtained from a LicenseSource and copies its settings into fields of
 * the nested Loader. It makes three passes, each over a node chosen by SelectNode: first general
 * and feature switches plus license data, then evaluation settings, then owner data. Each lookup
 * goes through GetValue with a key returned by ResourceKeys.GetString, and the raw value is
 * converted with ToBoolean, ToInt32, ParseEnum or ParseValue, or kept as is. Many settings test
 * for presence and fall back to a fixed default when the value is absent or its conversion throws.
 * Others keep their previous value instead, and unguarded reads let an exception end the load with
 * the fields written so far already overwritten.
 */
using System;
using System.Runtime.CompilerServices;

namespace Licensing
{
    internal sealed partial class LicenseLoader
    {
        internal sealed partial class Loader
        {
            /// <summary>
            /// LoadLicense returns nothing; its result is the set of Loader fields it assigns.
            /// NoInlining keeps the JIT from inlining this large method into its callers, so it
            /// stays a separate frame in stack traces. Reads run top to bottom and each pass reuses
            /// the record variable, so each new SelectNode result replaces the previous node before
            /// the next group of keys is read.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void LoadLicense(LicenseLoader.LicenseSource source)
            {
                // Holds the node currently being read; it is reassigned twice, at the start of the
                // evaluation pass and the owner pass.
                LicenseLoader.LicenseRecord record;
                // Raw '|'-separated text of name/value pairs, read once near the end of the first
                // pass.
                string pairList;
                // Result of splitting pairList; its elements alternate name, value, name, value.
                string[] pairs;
                // GetDocument is called again with the same source for each pass. If SelectNode
                // returns an object of another type, the cast throws InvalidCastException before
                // any field is assigned.
                record = (LicenseLoader.LicenseRecord)SelectNode(GetDocument(source), ResourceKeys.GetString(22178));
                // generalEnabled has no presence test and no try, so if GetValue or ToBoolean
                // throws, LoadLicense ends here before any other setting is touched.
                generalEnabled = ToBoolean(GetValue(record, ResourceKeys.GetString(22214)));
                // This is the guarded-read pattern used by most settings below. The presence test
                // and the read each fetch their key through ResourceKeys.GetString with their own
                // index. An absent value selects the default, and any exception from the lookup or
                // the conversion selects the same default, so the field always ends with a value.
                try
                {
                    // Presence is judged only by a null result from GetValue. An empty but present
                    // value still goes to ToBoolean, and if that throws, the catch below applies.
                    if (GetValue(record, ResourceKeys.GetString(22276)) != null)
                    {
                        generalOption1 = ToBoolean(GetValue(record, ResourceKeys.GetString(22308)));
                    }
                    else
                    {
                        generalOption1 = false;
                    }
                }
                catch
                {
                    generalOption1 = false;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(22340)) != null)
                    {
                        generalOption2 = ToBoolean(GetValue(record, ResourceKeys.GetString(22380)));
                    }
                    else
                    {
                        generalOption2 = false;
                    }
                }
                catch
                {
                    generalOption2 = false;
                }
                try
                {
                    // generalOption3 defaults to true, unlike the two options above, so a record
                    // that omits it leaves it set.
                    if (GetValue(record, ResourceKeys.GetString(22420)) != null)
                    {
                        generalOption3 = ToBoolean(GetValue(record, ResourceKeys.GetString(22476)));
                    }
                    else
                    {
                        generalOption3 = true;
                    }
                }
                catch
                {
                    generalOption3 = true;
                }
                // generalText is reset to an empty string on each call and is not read from the
                // record in this method.
                generalText = "";
                // The three generalValue fields keep the raw value without conversion. They use an
                // empty string both when the key is absent and when the lookup throws.
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(22532)) != null)
                    {
                        generalValue1 = GetValue(record, ResourceKeys.GetString(22552));
                    }
                    else
                    {
                        generalValue1 = "";
                    }
                }
                catch
                {
                    generalValue1 = "";
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(22572)) != null)
                    {
                        generalValue2 = GetValue(record, ResourceKeys.GetString(22592));
                    }
                    else
                    {
                        generalValue2 = "";
                    }
                }
                catch
                {
                    generalValue2 = "";
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(22612)) != null)
                    {
                        generalValue3 = GetValue(record, ResourceKeys.GetString(22640));
                    }
                    else
                    {
                        generalValue3 = "";
                    }
                }
                catch
                {
                    generalValue3 = "";
                }
                // generalOption4 and generalOption5 have a presence test but no try. An absent key
                // gives false, while an exception from GetValue or ToBoolean leaves LoadLicense
                // after the general options and values above have already been written.
                if (GetValue(record, ResourceKeys.GetString(22668)) != null)
                {
                    generalOption4 = ToBoolean(GetValue(record, ResourceKeys.GetString(22710)));
                }
                else
                {
                    generalOption4 = false;
                }
                if (GetValue(record, ResourceKeys.GetString(22752)) != null)
                {
                    generalOption5 = ToBoolean(GetValue(record, ResourceKeys.GetString(22792)));
                }
                else
                {
                    generalOption5 = false;
                }
                // feature1 defaults to true when absent, but its catch is empty. If the lookup or
                // ToBoolean throws, feature1 keeps the value it had before this call rather than
                // getting a default. feature2 and feature4 follow the same empty-catch rule.
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(22832)) != null)
                    {
                        feature1 = ToBoolean(GetValue(record, ResourceKeys.GetString(22876)));
                    }
                    else
                    {
                        feature1 = true;
                    }
                }
                catch
                {
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(22920)) != null)
                    {
                        feature2 = ToBoolean(GetValue(record, ResourceKeys.GetString(22958)));
                    }
                    else
                    {
                        feature2 = false;
                    }
                }
                catch
                {
                }
                try
                {
                    // From feature3 on, most catches repeat the absent-key default, so a
                    // conversion failure and a missing key give the same result.
                    if (GetValue(record, ResourceKeys.GetString(22996)) != null)
                    {
                        feature3 = ToBoolean(GetValue(record, ResourceKeys.GetString(23070)));
                    }
                    else
                    {
                        feature3 = false;
                    }
                }
                catch
                {
                    feature3 = false;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(23144)) != null)
                    {
                        feature4 = ToBoolean(GetValue(record, ResourceKeys.GetString(23194)));
                    }
                    else
                    {
                        feature4 = true;
                    }
                }
                catch
                {
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(23244)) != null)
                    {
                        feature5 = ToBoolean(GetValue(record, ResourceKeys.GetString(23282)));
                    }
                    else
                    {
                        feature5 = false;
                    }
                }
                catch
                {
                    feature5 = false;
                }
                try
                {
                    // feature6 defaults to true in both the absent and the failure cases.
                    if (GetValue(record, ResourceKeys.GetString(23320)) != null)
                    {
                        feature6 = ToBoolean(GetValue(record, ResourceKeys.GetString(23366)));
                    }
                    else
                    {
                        feature6 = true;
                    }
                }
                catch
                {
                    feature6 = true;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(23412)) != null)
                    {
                        feature7 = ToBoolean(GetValue(record, ResourceKeys.GetString(23448)));
                    }
                    else
                    {
                        feature7 = false;
                    }
                }
                catch
                {
                    feature7 = false;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(23484)) != null)
                    {
                        feature8 = ToBoolean(GetValue(record, ResourceKeys.GetString(23522)));
                    }
                    else
                    {
                        feature8 = false;
                    }
                }
                catch
                {
                    feature8 = false;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(23560)) != null)
                    {
                        feature9 = ToBoolean(GetValue(record, ResourceKeys.GetString(23606)));
                    }
                    else
                    {
                        feature9 = false;
                    }
                }
                catch
                {
                    feature9 = false;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(23652)) != null)
                    {
                        feature10 = ToBoolean(GetValue(record, ResourceKeys.GetString(23690)));
                    }
                    else
                    {
                        feature10 = false;
                    }
                }
                catch
                {
                    feature10 = false;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(23728)) != null)
                    {
                        feature11 = ToBoolean(GetValue(record, ResourceKeys.GetString(23764)));
                    }
                    else
                    {
                        feature11 = false;
                    }
                }
                catch
                {
                    feature11 = false;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(23800)) != null)
                    {
                        feature12 = ToBoolean(GetValue(record, ResourceKeys.GetString(23842)));
                    }
                    else
                    {
                        feature12 = false;
                    }
                }
                catch
                {
                    feature12 = false;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(23884)) != null)
                    {
                        feature13 = ToBoolean(GetValue(record, ResourceKeys.GetString(23922)));
                    }
                    else
                    {
                        feature13 = false;
                    }
                }
                catch
                {
                    feature13 = false;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(23960)) != null)
                    {
                        feature14 = ToBoolean(GetValue(record, ResourceKeys.GetString(23992)));
                    }
                    else
                    {
                        feature14 = false;
                    }
                }
                catch
                {
                    feature14 = false;
                }
                try
                {
                    // feature15 and feature16 both default to true when missing or unreadable.
                    if (GetValue(record, ResourceKeys.GetString(24024)) != null)
                    {
                        feature15 = ToBoolean(GetValue(record, ResourceKeys.GetString(24056)));
                    }
                    else
                    {
                        feature15 = true;
                    }
                }
                catch
                {
                    feature15 = true;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(24088)) != null)
                    {
                        feature16 = ToBoolean(GetValue(record, ResourceKeys.GetString(24164)));
                    }
                    else
                    {
                        feature16 = true;
                    }
                }
                catch
                {
                    feature16 = true;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(24240)) != null)
                    {
                        feature17 = ToBoolean(GetValue(record, ResourceKeys.GetString(24304)));
                    }
                    else
                    {
                        feature17 = false;
                    }
                }
                catch
                {
                    feature17 = false;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(24368)) != null)
                    {
                        feature18 = ToBoolean(GetValue(record, ResourceKeys.GetString(24418)));
                    }
                    else
                    {
                        feature18 = false;
                    }
                }
                catch
                {
                    feature18 = false;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(24468)) != null)
                    {
                        feature19 = ToBoolean(GetValue(record, ResourceKeys.GetString(24532)));
                    }
                    else
                    {
                        feature19 = false;
                    }
                }
                catch
                {
                    feature19 = false;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(24596)) != null)
                    {
                        feature20 = ToBoolean(GetValue(record, ResourceKeys.GetString(24664)));
                    }
                    else
                    {
                        feature20 = false;
                    }
                }
                catch
                {
                    feature20 = false;
                }
                try
                {
                    // featureLevel is the only integer in this group. A missing key gives 9, and
                    // so does any value that makes ToInt32 throw, because the catch assigns the
                    // same 9.
                    if (GetValue(record, ResourceKeys.GetString(24732)) != null)
                    {
                        featureLevel = ToInt32(GetValue(record, ResourceKeys.GetString(24812)));
                    }
                    else
                    {
                        featureLevel = 9;
                    }
                }
                catch
                {
                    featureLevel = 9;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(24892)) != null)
                    {
                        feature21 = ToBoolean(GetValue(record, ResourceKeys.GetString(24988)));
                    }
                    else
                    {
                        feature21 = false;
                    }
                }
                catch
                {
                    feature21 = false;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(25084)) != null)
                    {
                        feature22 = ToBoolean(GetValue(record, ResourceKeys.GetString(25170)));
                    }
                    else
                    {
                        feature22 = false;
                    }
                }
                catch
                {
                    feature22 = false;
                }
                try
                {
                    // feature23 defaults to true for both missing and failing values.
                    if (GetValue(record, ResourceKeys.GetString(25256)) != null)
                    {
                        feature23 = ToBoolean(GetValue(record, ResourceKeys.GetString(25308)));
                    }
                    else
                    {
                        feature23 = true;
                    }
                }
                catch
                {
                    feature23 = true;
                }
                try
                {
                    // feature24 and feature25 default to true when absent but keep their prior
                    // value when the read throws, because their catch blocks are empty.
                    if (GetValue(record, ResourceKeys.GetString(25360)) != null)
                    {
                        feature24 = ToBoolean(GetValue(record, ResourceKeys.GetString(25412)));
                    }
                    else
                    {
                        feature24 = true;
                    }
                }
                catch
                {
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(25464)) != null)
                    {
                        feature25 = ToBoolean(GetValue(record, ResourceKeys.GetString(25526)));
                    }
                    else
                    {
                        feature25 = true;
                    }
                }
                catch
                {
                }
                // feature26 has no try. A missing value gives true, and an exception leaves
                // LoadLicense before any licenseField is assigned.
                if (GetValue(record, ResourceKeys.GetString(25588)) != null)
                {
                    feature26 = ToBoolean(GetValue(record, ResourceKeys.GetString(25680)));
                }
                else
                {
                    feature26 = true;
                }
                // licenseField1 to licenseField3 take GetValue's result as is, with no presence
                // test or substitute. An absent key passes through whatever GetValue returns for
                // it, and an exception here ends the load.
                licenseField1 = GetValue(record, ResourceKeys.GetString(25772));
                licenseField2 = GetValue(record, ResourceKeys.GetString(25842));
                licenseField3 = GetValue(record, ResourceKeys.GetString(25896));
                // licenseField4 and licenseField6 use the presence-test form. licenseField5 and
                // licenseField8 read once and replace a null with an empty string. Both forms end
                // with an empty string when the key is absent or the lookup throws.
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(25936)) != null)
                    {
                        licenseField4 = GetValue(record, ResourceKeys.GetString(25976));
                    }
                    else
                    {
                        licenseField4 = "";
                    }
                }
                catch
                {
                    licenseField4 = "";
                }
                try
                {
                    // Reading once into the field and then testing it for null needs a single
                    // GetValue call, where the presence-test form needs two.
                    licenseField5 = GetValue(record, ResourceKeys.GetString(26016));
                    if (licenseField5 == null)
                    {
                        licenseField5 = "";
                    }
                }
                catch
                {
                    licenseField5 = "";
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(26042)) != null)
                    {
                        licenseField6 = GetValue(record, ResourceKeys.GetString(26070));
                    }
                    else
                    {
                        licenseField6 = "";
                    }
                }
                catch
                {
                    licenseField6 = "";
                }
                // licenseField7 is read unguarded, so it may hold a null, and an exception here
                // stops the load.
                licenseField7 = GetValue(record, ResourceKeys.GetString(26098));
                try
                {
                    licenseField8 = GetValue(record, ResourceKeys.GetString(26166));
                    if (licenseField8 == null)
                    {
                        licenseField8 = "";
                    }
                }
                catch
                {
                    licenseField8 = "";
                }
                // licenseFlag1 has no presence test or try; if GetValue or ToBoolean throws,
                // LoadLicense ends here.
                licenseFlag1 = ToBoolean(GetValue(record, ResourceKeys.GetString(26216)));
                // licenseFlag2 is written only when its value is present and GetLength reports
                // more than zero. There is no else branch, so an absent or empty value leaves the
                // field as it was. Three separate keys are fetched: one for the test, one for the
                // length check and one for the read.
                if (GetValue(record, ResourceKeys.GetString(26276)) != null)
                {
                    if (GetLength(GetValue(record, ResourceKeys.GetString(26316))) > 0)
                    {
                        licenseFlag2 = ToBoolean(GetValue(record, ResourceKeys.GetString(26356)));
                    }
                }
                // This value is handed to AddValue together with licenseValues instead of being
                // assigned to a field.
                AddValue(licenseValues, GetValue(record, ResourceKeys.GetString(26396)));
                licenseField9 = GetValue(record, ResourceKeys.GetString(26418));
                // If GetValue returns a non-string object, the cast throws InvalidCastException; a
                // null passes the cast unchanged.
                pairList = (string)GetValue(record, ResourceKeys.GetString(26460));
                pairs = (string[])SplitText(pairList, new char[] { '|' });
                // The loop walks pairs two at a time, and integer division drops an unmatched last
                // element. For example, "a|1|b|2|c" splits into 5 elements, and 5 / 2 gives 2
                // iterations. The pairs (a, 1) and (b, 2) are appended, and "c" is ignored.
                for (int index = 0; index < pairs.Length / 2; index++)
                {
                    // The name and the value each go through two ReplaceText calls, the inner
                    // replacement applied first, and the rewritten pair is passed to AppendPair
                    // with decodedPairs. The replacements run after the split, so they act on each
                    // piece separately and cannot change where the text was cut.
                    AppendPair(decodedPairs, ReplaceText(ReplaceText(pairs[index * 2], ResourceKeys.GetString(26518), ResourceKeys.GetString(26534)), ResourceKeys.GetString(26540), ResourceKeys.GetString(26556)), ReplaceText(ReplaceText(pairs[index * 2 + 1], ResourceKeys.GetString(26562), ResourceKeys.GetString(26578)), ResourceKeys.GetString(26584), ResourceKeys.GetString(26600)));
                }
                // licenseFlag3 ends the first pass and is read unguarded, like licenseFlag1.
                licenseFlag3 = ToBoolean(GetValue(record, ResourceKeys.GetString(26606)));
                // In the second pass, a new node selected from the same source replaces record, so
                // each key below is looked up in that node.
                record = (LicenseLoader.LicenseRecord)SelectNode(GetDocument(source), ResourceKeys.GetString(26670));
                try
                {
                    // evaluationFlag1 falls back to true when missing or unreadable.
                    if (GetValue(record, ResourceKeys.GetString(26700)) != null)
                    {
                        evaluationFlag1 = ToBoolean(GetValue(record, ResourceKeys.GetString(26774)));
                    }
                    else
                    {
                        evaluationFlag1 = true;
                    }
                }
                catch
                {
                    evaluationFlag1 = true;
                }
                // evaluationText has no else branch. An absent key leaves its previous value,
                // while an exception from the lookup sets it to an empty string.
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(26848)) != null)
                    {
                        evaluationText = GetValue(record, ResourceKeys.GetString(26934));
                    }
                }
                catch
                {
                    evaluationText = "";
                }
                // evaluationFlag2 and evaluationDefault are both read with no try.
                // evaluationDefault then seeds evaluationFlag3, evaluationFlag4 and
                // evaluationFlag5, which take their own values only where the record supplies
                // them.
                evaluationFlag2 = ToBoolean(GetValue(record, ResourceKeys.GetString(27020)));
                evaluationDefault = ToBoolean(GetValue(record, ResourceKeys.GetString(27070)));
                evaluationFlag3 = evaluationDefault;
                evaluationFlag4 = evaluationDefault;
                evaluationFlag5 = evaluationDefault;
                // For evaluationFlag3, a missing key or a failed conversion falls back to
                // evaluationDefault rather than to a constant. For example, with evaluationDefault
                // true and no key for this flag, evaluationFlag3 ends true. A present value that
                // ToBoolean turns into false overrides it.
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(27132)) != null)
                    {
                        evaluationFlag3 = ToBoolean(GetValue(record, ResourceKeys.GetString(27196)));
                    }
                    else
                    {
                        evaluationFlag3 = evaluationDefault;
                    }
                }
                catch
                {
                    evaluationFlag3 = evaluationDefault;
                }
                // evaluationFlag6 sits among the default-derived flags but falls back to the
                // constant true, not to evaluationDefault.
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(27260)) != null)
                    {
                        evaluationFlag6 = ToBoolean(GetValue(record, ResourceKeys.GetString(27310)));
                    }
                    else
                    {
                        evaluationFlag6 = true;
                    }
                }
                catch
                {
                    evaluationFlag6 = true;
                }
                // evaluationFlag4 and evaluationFlag5 repeat the evaluationDefault fallback of
                // evaluationFlag3.
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(27360)) != null)
                    {
                        evaluationFlag4 = ToBoolean(GetValue(record, ResourceKeys.GetString(27426)));
                    }
                    else
                    {
                        evaluationFlag4 = evaluationDefault;
                    }
                }
                catch
                {
                    evaluationFlag4 = evaluationDefault;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(27492)) != null)
                    {
                        evaluationFlag5 = ToBoolean(GetValue(record, ResourceKeys.GetString(27560)));
                    }
                    else
                    {
                        evaluationFlag5 = evaluationDefault;
                    }
                }
                catch
                {
                    evaluationFlag5 = evaluationDefault;
                }
                // evaluationFlag7 falls back to true for both missing and failing values.
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(27628)) != null)
                    {
                        evaluationFlag7 = ToBoolean(GetValue(record, ResourceKeys.GetString(27714)));
                    }
                    else
                    {
                        evaluationFlag7 = true;
                    }
                }
                catch
                {
                    evaluationFlag7 = true;
                }
                // evaluationFlag8 has no try. An absent value gives true, while an exception ends
                // LoadLicense with the second pass only partly applied.
                if (GetValue(record, ResourceKeys.GetString(27800)) != null)
                {
                    evaluationFlag8 = ToBoolean(GetValue(record, ResourceKeys.GetString(27852)));
                }
                else
                {
                    evaluationFlag8 = true;
                }
                // evaluationFlag9 falls back to true for both missing and failing values.
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(27904)) != null)
                    {
                        evaluationFlag9 = ToBoolean(GetValue(record, ResourceKeys.GetString(27956)));
                    }
                    else
                    {
                        evaluationFlag9 = true;
                    }
                }
                catch
                {
                    evaluationFlag9 = true;
                }
                // This block and the next both write evaluationFlag10 from different keys, with no
                // try. The later block sets the value the field keeps, and an exception in either
                // block stops the load.
                if (GetValue(record, ResourceKeys.GetString(28008)) != null)
                {
                    evaluationFlag10 = ToBoolean(GetValue(record, ResourceKeys.GetString(28050)));
                }
                else
                {
                    evaluationFlag10 = false;
                }
                if (GetValue(record, ResourceKeys.GetString(28092)) != null)
                {
                    evaluationFlag10 = ToBoolean(GetValue(record, ResourceKeys.GetString(28150)));
                }
                else
                {
                    evaluationFlag10 = false;
                }
                // evaluationFlag11 is reset to false on each call and is not read from the record.
                evaluationFlag11 = false;
                // evaluationFlag12 to evaluationFlag14 default to false when absent. They have no
                // try, so an exception ends the load.
                if (GetValue(record, ResourceKeys.GetString(28208)) != null)
                {
                    evaluationFlag12 = ToBoolean(GetValue(record, ResourceKeys.GetString(28258)));
                }
                else
                {
                    evaluationFlag12 = false;
                }
                if (GetValue(record, ResourceKeys.GetString(28308)) != null)
                {
                    evaluationFlag13 = ToBoolean(GetValue(record, ResourceKeys.GetString(28372)));
                }
                else
                {
                    evaluationFlag13 = false;
                }
                if (GetValue(record, ResourceKeys.GetString(28436)) != null)
                {
                    evaluationFlag14 = ToBoolean(GetValue(record, ResourceKeys.GetString(28490)));
                }
                else
                {
                    evaluationFlag14 = false;
                }
                // The value is parsed into License.EvaluationType through ParseEnum, which is
                // given the enum's runtime Type. There is no else branch and the catch is empty,
                // so a missing or unparsable value leaves fallbackEvaluationType unchanged.
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(28544)) != null)
                    {
                        fallbackEvaluationType = (License.EvaluationType)ParseEnum(GetTypeFromHandle(typeof(License.EvaluationType).TypeHandle), GetValue(record, ResourceKeys.GetString(28594)));
                    }
                }
                catch
                {
                }
                // evaluationFlag15 has no presence test or try, so a throwing lookup or conversion
                // ends the load.
                evaluationFlag15 = ToBoolean(GetValue(record, ResourceKeys.GetString(28644)));
                // evaluationFlag16 falls back to false, and evaluationFlag17 through
                // evaluationFlag19 below fall back to true, each for both missing and failing
                // values.
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(28692)) != null)
                    {
                        evaluationFlag16 = ToBoolean(GetValue(record, ResourceKeys.GetString(28730)));
                    }
                    else
                    {
                        evaluationFlag16 = false;
                    }
                }
                catch
                {
                    evaluationFlag16 = false;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(28768)) != null)
                    {
                        evaluationFlag17 = ToBoolean(GetValue(record, ResourceKeys.GetString(28806)));
                    }
                    else
                    {
                        evaluationFlag17 = true;
                    }
                }
                catch
                {
                    evaluationFlag17 = true;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(28844)) != null)
                    {
                        evaluationFlag18 = ToBoolean(GetValue(record, ResourceKeys.GetString(28886)));
                    }
                    else
                    {
                        evaluationFlag18 = true;
                    }
                }
                catch
                {
                    evaluationFlag18 = true;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(28928)) != null)
                    {
                        evaluationFlag19 = ToBoolean(GetValue(record, ResourceKeys.GetString(28966)));
                    }
                    else
                    {
                        evaluationFlag19 = true;
                    }
                }
                catch
                {
                    evaluationFlag19 = true;
                }
                // evaluationFlag20 to evaluationFlag22 fall back to false, evaluationFlag23 to
                // true and evaluationFlag24 to false, each for both missing and failing values.
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(29004)) != null)
                    {
                        evaluationFlag20 = ToBoolean(GetValue(record, ResourceKeys.GetString(29060)));
                    }
                    else
                    {
                        evaluationFlag20 = false;
                    }
                }
                catch
                {
                    evaluationFlag20 = false;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(29116)) != null)
                    {
                        evaluationFlag21 = ToBoolean(GetValue(record, ResourceKeys.GetString(29190)));
                    }
                    else
                    {
                        evaluationFlag21 = false;
                    }
                }
                catch
                {
                    evaluationFlag21 = false;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(29264)) != null)
                    {
                        evaluationFlag22 = ToBoolean(GetValue(record, ResourceKeys.GetString(29326)));
                    }
                    else
                    {
                        evaluationFlag22 = false;
                    }
                }
                catch
                {
                    evaluationFlag22 = false;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(29388)) != null)
                    {
                        evaluationFlag23 = ToBoolean(GetValue(record, ResourceKeys.GetString(29460)));
                    }
                    else
                    {
                        evaluationFlag23 = true;
                    }
                }
                catch
                {
                    evaluationFlag23 = true;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(29532)) != null)
                    {
                        evaluationFlag24 = ToBoolean(GetValue(record, ResourceKeys.GetString(29612)));
                    }
                    else
                    {
                        evaluationFlag24 = false;
                    }
                }
                catch
                {
                    evaluationFlag24 = false;
                }
                // evaluationType depends only on whether IsMatch accepts the value against one key
                // string. A match selects Trial_Days, and a false result selects Runtime_Minutes.
                // There is no try, so an exception from GetValue or IsMatch ends the load.
                if (IsMatch(GetValue(record, ResourceKeys.GetString(29692)), ResourceKeys.GetString(29736)))
                {
                    evaluationType = License.EvaluationType.Trial_Days;
                }
                else
                {
                    evaluationType = License.EvaluationType.Runtime_Minutes;
                }
                // evaluationLimit has no default, so a value that makes ToInt32 throw stops the
                // load here.
                evaluationLimit = ToInt32(GetValue(record, ResourceKeys.GetString(29760)));
                // evaluationValue1 to evaluationValue3, evaluationValue5 and evaluationValue6 are
                // set only when present. They keep their prior values when absent or when ToInt32
                // throws.
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(29804)) != null)
                    {
                        evaluationValue1 = ToInt32(GetValue(record, ResourceKeys.GetString(29854)));
                    }
                }
                catch
                {
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(29904)) != null)
                    {
                        evaluationValue2 = ToInt32(GetValue(record, ResourceKeys.GetString(29946)));
                    }
                }
                catch
                {
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(29988)) != null)
                    {
                        evaluationValue3 = ToInt32(GetValue(record, ResourceKeys.GetString(30040)));
                    }
                }
                catch
                {
                }
                // evaluationValue4 is the only one of these with a default, -1, used both when the
                // key is missing and when the conversion fails.
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(30092)) != null)
                    {
                        evaluationValue4 = ToInt32(GetValue(record, ResourceKeys.GetString(30160)));
                    }
                    else
                    {
                        evaluationValue4 = -1;
                    }
                }
                catch
                {
                    evaluationValue4 = -1;
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(30228)) != null)
                    {
                        evaluationValue5 = ToInt32(GetValue(record, ResourceKeys.GetString(30276)));
                    }
                }
                catch
                {
                }
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(30324)) != null)
                    {
                        evaluationValue6 = ToInt32(GetValue(record, ResourceKeys.GetString(30382)));
                    }
                }
                catch
                {
                }
                // The date is cut from text at fixed positions, an eight-character YYYYMMDD
                // layout: four characters from index 0 for the year, two from index 4 for the
                // month and two from index 6 for the day. Each slice comes from its own GetValue
                // call with its own key.
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(30440)) != null)
                    {
                        string yy = (string)Substring(GetValue(record, ResourceKeys.GetString(30484)), 0, 4);
                        string mm = (string)Substring(GetValue(record, ResourceKeys.GetString(30528)), 4, 2);
                        string dd = (string)Substring(GetValue(record, ResourceKeys.GetString(30572)), 6, 2);
                        // The DateTime constructor throws ArgumentOutOfRangeException for an
                        // impossible date, such as month 13 or day 31 in a thirty-day month. That,
                        // and any failure from slicing or ToInt32, falls into the empty catch and
                        // leaves evaluationDate1 unchanged.
                        evaluationDate1 = new DateTime(ToInt32(yy), ToInt32(mm), ToInt32(dd));
                    }
                }
                catch
                {
                }
                // evaluationDate2 is built the same way from its own keys, and it keeps its
                // previous value on any failure.
                try
                {
                    if (GetValue(record, ResourceKeys.GetString(30616)) != null)
                    {
                        string yy = (string)Substring(GetValue(record, ResourceKeys.GetString(30666)), 0, 4);
                        string mm = (string)Substring(GetValue(record, ResourceKeys.GetString(30716)), 4, 2);
                        string dd = (string)Substring(GetValue(record, ResourceKeys.GetString(30766)), 6, 2);
                        evaluationDate2 = new DateTime(ToInt32(yy), ToInt32(mm), ToInt32(dd));
                    }
                }
                catch
                {
                }
                // In the third pass, record is replaced by a third node selected from the same
                // source, and the owner fields below are read from it.
                record = (LicenseLoader.LicenseRecord)SelectNode(GetDocument(source), ResourceKeys.GetString(30816));
                // ownerField1 takes GetValue's result unguarded, so an exception here ends the
                // load with both earlier passes already applied.
                ownerField1 = GetValue(record, ResourceKeys.GetString(30834));
                // ownerField2 has two substitutes fetched from ResourceKeys.GetString with
                // different indices: one for a null value and another for when the lookup throws.
                try
                {
                    ownerField2 = GetValue(record, ResourceKeys.GetString(30868));
                    if (ownerField2 == null)
                    {
                        ownerField2 = ResourceKeys.GetString(30912);
                    }
                }
                catch
                {
                    ownerField2 = ResourceKeys.GetString(30964);
                }
                try
                {
                    // ownerField3 becomes an empty string when the value is null or the lookup
                    // throws.
                    ownerField3 = GetValue(record, ResourceKeys.GetString(31016));
                    if (ownerField3 == null)
                    {
                        ownerField3 = "";
                    }
                }
                catch
                {
                    ownerField3 = "";
                }
                // ownerField4 and ownerField5 are assigned unguarded, as ownerField7 is below.
                ownerField4 = GetValue(record, ResourceKeys.GetString(31058));
                ownerField5 = GetValue(record, ResourceKeys.GetString(31108));
                try
                {
                    // Calling ToString on GetValue's result throws NullReferenceException when
                    // that result is null, so an absent value lands in the catch. Here the catch
                    // is empty, so ownerField6 keeps its previous value. It also keeps it for an
                    // empty value that fails the length test.
                    if (GetLength(GetValue(record, ResourceKeys.GetString(31148)).ToString()) > 0)
                    {
                        ownerField6 = GetValue(record, ResourceKeys.GetString(31198));
                    }
                }
                catch
                {
                }
                // ownerField7 must be assigned before the ownerField8 block, because that block's
                // catch copies it.
                ownerField7 = GetValue(record, ResourceKeys.GetString(31248));
                try
                {
                    // ownerField8 has three outcomes. A non-empty value is assigned. A null value
                    // throws in ToString, and the catch copies ownerField7. An empty value passes
                    // neither branch and leaves ownerField8 as it was rather than copying
                    // ownerField7.
                    if (GetLength(GetValue(record, ResourceKeys.GetString(31300)).ToString()) > 0)
                    {
                        ownerField8 = GetValue(record, ResourceKeys.GetString(31348));
                    }
                }
                catch
                {
                    ownerField8 = ownerField7;
                }
                try
                {
                    // ownerField9 follows the ownerField6 rule: it is assigned only for a
                    // non-empty value and is unchanged when the value is absent, empty or failing.
                    if (GetLength(GetValue(record, ResourceKeys.GetString(31396)).ToString()) > 0)
                    {
                        ownerField9 = GetValue(record, ResourceKeys.GetString(31460));
                    }
                }
                catch
                {
                }
                // ownerField10 and ownerField11 pass their raw values through ParseValue with no
                // try, so an exception from either ends LoadLicense after everything above has
                // been written.
                ownerField10 = ParseValue(GetValue(record, ResourceKeys.GetString(31524)));
                ownerField11 = ParseValue(GetValue(record, ResourceKeys.GetString(31584)));
            }
        }
    }
}
