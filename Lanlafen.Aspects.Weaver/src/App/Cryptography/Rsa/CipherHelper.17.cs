/*
 * Fills the license state from a serialized snapshot by reading one named document out of the
 * stream and copying its entries into flags, counts, a date, key material, an optional nested
 * stream and a key/value table. Nearly every entry is read in its own try block, so a missing or
 * unparsable entry falls back to a default without stopping the later ones. Only the key-string
 * step and the non-generated icon decode run outside a try block, so failures there reach the
 * caller and leave later fields unloaded.
 */
using System;
using System.IO;

namespace App.Cryptography.Rsa
{
	internal sealed partial class CipherHelper
	{
		internal sealed partial class LicenseState
		{
			/// <summary>
			/// Reads the document once, then assigns fields in a fixed order; the icon step depends
			/// on IsDirtyCache, so that flag must be assigned before it.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void LoadLicense2(CipherHelper.CompressionStream e)
			{
				// Every later lookup reads from this document, so a failure here propagates before
				// any field changes.
				CipherHelper.ErrorLog document = (CipherHelper.ErrorLog)GetByName(ReadSnapshot(e), StringTables.Strings.kmTxmOUCTJ(29026));

				try
				{
					if (LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29062)) != null
						&& GetTextLength(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29104))) > 0)
					{
						// IsDemo only changes when its entry exists and has a non-empty value;
						// otherwise it keeps its previous value, and it becomes false only when
						// parsing throws.
						IsDemo = ParseBool(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29146)));
					}
				}
				catch
				{
					IsDemo = false;
				}

				try
				{
					if (LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29188)) != null)
					{
						// The entry is treated as a compact date: characters 0–3 give the year,
						// 4–5 the month and 6–7 the day. Short text or an invalid date throws, and
						// the empty catch leaves the field unchanged.
						string year = (string)SubstringRange(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29248)), 0, 4);
						string month = (string)SubstringRange(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29308)), 4, 2);
						string day = (string)SubstringRange(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29368)), 6, 2);
						Fr2StLmefQ = new DateTime(ParseInt(year), ParseInt(month), ParseInt(day));
					}
				}
				catch
				{
				}

				// Not guarded: an exception here skips every remaining field.
				SetFirstString(EncryptionKey, LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29428)));

				try
				{
					if (LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29450)) == null)
					{
						IsPerpetual = false;
					}
					else
					{
						IsPerpetual = ParseBool(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29500)));
					}
				}
				catch
				{
					IsPerpetual = false;
				}

				try
				{
					if (LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29550)) == null)
					{
						IsAutoRenew = false;
					}
					else
					{
						IsAutoRenew = ParseBool(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29588)));
					}
				}
				catch
				{
					IsAutoRenew = false;
				}

				try
				{
					if (LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29626)) == null)
					{
						// A missing or unreadable entry counts as expired. The quota, grace and
						// cache flags below also default to true, while the other flags default to
						// false.
						IsExpired = true;
					}
					else
					{
						IsExpired = ParseBool(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29664)));
					}
				}
				catch
				{
					IsExpired = true;
				}

				try
				{
					if (LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29702)) == null)
					{
						IsQuotaExceeded = true;
					}
					else
					{
						IsQuotaExceeded = ParseBool(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29744)));
					}
				}
				catch
				{
					IsQuotaExceeded = true;
				}

				try
				{
					if (LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29786)) == null)
					{
						IsGraceActive = true;
					}
					else
					{
						IsGraceActive = ParseBool(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29824)));
					}
				}
				catch
				{
					IsGraceActive = true;
				}

				try
				{
					if (LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29862)) == null)
					{
						IsExpired2 = false;
					}
					else
					{
						IsExpired2 = ParseBool(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29916)));
					}
				}
				catch
				{
					IsExpired2 = false;
				}

				try
				{
					if (LookupValue(document, StringTables.Strings.kmTxmOUCTJ(29970)) == null)
					{
						EvaluationMode2 = License.EvaluationType.Trial_Days;
					}
					else
					{
						EvaluationMode2 = (License.EvaluationType)ParseEnum(typeof(License.EvaluationType), LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30020)));
					}
				}
				catch
				{
					EvaluationMode2 = License.EvaluationType.Trial_Days;
				}

				try
				{
					if (LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30070)) == null)
					{
						// Defaults to one seat when the entry is absent or not a number.
						SeatCount = 1;
					}
					else
					{
						SeatCount = ParseInt(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30120)));
					}
				}
				catch
				{
					SeatCount = 1;
				}

				try
				{
					if (LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30170)) == null)
					{
						IsHighlighted = false;
					}
					else
					{
						IsHighlighted = ParseBool(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30232)));
					}
				}
				catch
				{
					IsHighlighted = false;
				}

				try
				{
					if (LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30294)) == null)
					{
						IsDirtyCache = true;
					}
					else
					{
						IsDirtyCache = ParseBool(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30366)));
					}
				}
				catch
				{
					IsDirtyCache = true;
				}

				if (IsDirtyCache)
				{
					// A true flag replaces stored icon data with bytes from the local machine. A
					// false flag decodes the stored base64 text, and a decode failure there is not
					// caught.
					IconData = new ComputerInfoProvider().GetKeyBytes();
				}
				else
				{
					IconData = DecodeBase64(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30438)));
				}

				try
				{
					if (LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30486)) == null)
					{
						IsBlocked = false;
					}
					else
					{
						IsBlocked = ParseBool(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30566)));
					}
				}
				catch
				{
					IsBlocked = false;
				}

				try
				{
					if (LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30646)) == null)
					{
						wBOSS7y8wO = 1;
					}
					else
					{
						wBOSS7y8wO = ParseInt(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30694)));
					}
				}
				catch
				{
					wBOSS7y8wO = 1;
				}

				try
				{
					if (LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30742)) == null)
					{
						// Grace length falls back to 5 when absent or unparsable.
						GraceDays = 5;
					}
					else
					{
						GraceDays = ParseInt(LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30800)));
					}
				}
				catch
				{
					GraceDays = 5;
				}

				try
				{
					Banner = LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30858));
				}
				catch
				{
					// Empty text is used only when the lookup itself throws.
					Banner = "";
				}

				try
				{
					// Reset first so Logger stays null when the entry is missing or any later step
					// throws; it is assigned only after the stream is fully built.
					Logger = null;
					if (LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30902)) != null)
					{
						string hexText = (string)LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30942));
						// Each byte takes three characters, and integer division drops a partial
						// tail: 10 characters give 3 bytes and the last character is ignored.
						byte[] bytes = new byte[GetTextLength(hexText) / 3];
						for (int i = 0; i < bytes.Length; i++)
						{
							string chunk = (string)SubstringRange(hexText, i * 3, 3);
							bytes[i] = ParseByte(chunk);
						}
						MemoryStream stream = new MemoryStream();
						WriteBytes(stream, bytes, 0, bytes.Length);
						// Rewound so the wrapping stream reads from the first written byte.
						SetStreamPosition(stream, 0L);
						Logger = new CompressionStream((Stream)stream);
					}
				}
				catch
				{
				}

				try
				{
					// Cleared before refilling so entries from an earlier load do not survive.
					ClearHashtable(ErrorLog);
					string pairsText = (string)LookupValue(document, StringTables.Strings.kmTxmOUCTJ(30982));
					string[] parts = (string[])SplitText(pairsText, new char[] { '|' });
					// Parts alternate key, value; an odd count drops the last part, so 5 parts
					// make 2 entries. Both key and value get the same two replacements before
					// insertion, and an exception part-way keeps the entries already added.
					for (int i = 0; i < parts.Length / 2; i++)
					{
						AddEntry(ErrorLog,
							ReplaceText(ReplaceText(parts[i * 2], StringTables.Strings.kmTxmOUCTJ(31040), StringTables.Strings.kmTxmOUCTJ(31056)), StringTables.Strings.kmTxmOUCTJ(31062), StringTables.Strings.kmTxmOUCTJ(31078)),
							ReplaceText(ReplaceText(parts[i * 2 + 1], StringTables.Strings.kmTxmOUCTJ(31084), StringTables.Strings.kmTxmOUCTJ(31100)), StringTables.Strings.kmTxmOUCTJ(31106), StringTables.Strings.kmTxmOUCTJ(31122)));
					}
				}
				catch
				{
				}
			}
		}
	}
}
