/*
 * Builds a report of the license state as a CompressionStream holding three LicenseRecord
 * sections, each filled with key/value entries and then appended to the stream. BuildReport fills
 * one record at a time and hands it to AddEntry before starting the next, so the sections appear
 * in the stream in the order they are built. Every key and some fixed values come from
 * ResourceLookup.MessageTable by numeric index. The two flags choose only how CachedKey is
 * rendered: as formatted bytes, as a summary, or through its own ToString.
 */
using System;
using System.Collections;

namespace App.Security
{
	internal sealed partial class AesFileCipher
	{
		internal sealed partial class LicenseState
		{
			/// <summary>
			/// NoInlining keeps this method as its own frame rather than folding it into callers.
			/// Parameter e takes precedence over o: when both are true, only the byte-by-byte form
			/// of CachedKey is written. Any reference-typed member read with ToString that is null
			/// throws NullReferenceException and ends the method before result is returned.
			/// </summary>
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public AesFileCipher.CompressionStream BuildReport(bool e, bool o)
			{
				// Accumulates the finished records and is the value returned; each section reaches
				// it only through AddEntry on ReadWriterBuffer(result).
				AesFileCipher.CompressionStream result = new AesFileCipher.CompressionStream();
				// First section; SaveSectionValues takes the record, a key looked up by index, the
				// value text, and an empty fourth argument in every call here.
				AesFileCipher.LicenseRecord model = new AesFileCipher.LicenseRecord(ResourceLookup.MessageTable.GetString(12674));
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(12710), this.IsActivated.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(12772), this.IsTrial.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(12828), this.IsEnabled.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(12860), this.IsRegistered.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(12900), this.HeaderPath.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(12936), this.CompanyName.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(12956), this.OutputPath.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(12976), this.LicenseKey.ToString(), "");
				// These two keys are written with empty values, so the section always contains
				// them whatever the state holds.
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13004), "", "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13072), "", "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13152), this.IsPremium.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13194), this.IsBlocked2.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13234), this.IsLocked.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13278), this.IsValid.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13316), this.IsRevoked.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13390), this.IsSubscribed.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13440), this.IsUpgraded.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13478), this.IsSynced.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13524), this.IsCached.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13560), this.IsVerified.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13598), this.IsMachineBound.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13644), this.IsDebugMode.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13682), this.HasExpiry.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13718), this.IsGracePeriod.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13760), this.IsReadOnly2.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13798), this.IsDirty.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13830), this.IsDisabled.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13862), this.IsNotified.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(13938), this.IsEnterprise.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(14002), this.IsTampered.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(14052), this.IsLoaded.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(14116), this.IsCompleted.ToString(), "");
				// RetryCount is numeric, unlike most neighbouring entries, and is written with its
				// default ToString formatting.
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(14184), this.RetryCount.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(14264), this.IsRenewable.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(14360), this.IsDemo.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(14446), this.IsAuthorized.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(14498), this.IsOnline.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(14550), this.IsRestricted.ToString(), "");
				// Both key and value come from the message table here and on the next line, so
				// these two entries are constants that do not depend on the instance.
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(14612), ResourceLookup.MessageTable.GetString(14674), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(14688), ResourceLookup.MessageTable.GetString(14744), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(14756), this.IsChecked.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(14848), this.ServerMessage.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(14918), this.HostName.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(14972), this.ActivationCode.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(14998), this.ClientId.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15038), this.MachineId.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15078), this.KeyPath.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15146), this.BasePath.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15196), this.IsOffline.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15256), this.IsServerChecked.ToString(), "");
				if (e)
				{
					// Hex-style text of CachedKey built by appending one formatted byte per pass;
					// it starts empty, so an empty copy writes an empty value.
					string text = "";
					// GetNodeCopy is called once for every bound check and again for every element
					// read; for a 16-byte key that is 17 plus 16, or 33 calls. Its result must be
					// castable to byte[] or the cast on the next line throws.
					for (int idx = 0; idx < ((System.Array)this.GetNodeCopy(this.CachedKey)).Length; idx++)
					{
						// Each byte is formatted with a format string from the table and appended
						// through ConcatPair, so text grows by one formatted byte on every pass.
						text = (string)this.ConcatPair(text, ((byte[])this.GetNodeCopy(this.CachedKey))[idx].ToString(ResourceLookup.MessageTable.GetString(15296)));
					}
					this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15304), text.ToString(), "");
				}
				else if (o)
				{
					// Used only when e is false and o is true; GetNodeSummary supplies the value
					// instead of the raw bytes.
					this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15326), this.GetNodeSummary(this.CachedKey), "");
				}
				else
				{
					// Fallback when neither flag is set: the key's own ToString, with no per-byte
					// processing.
					this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15348), this.CachedKey.ToString(), "");
				}
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15370), this.EmailAddress.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15412), this.Signature.ToString(), "");
				// Collects every entry of Properties into one string; it stays empty if the
				// enumerator yields nothing.
				string properties = "";
				IDictionaryEnumerator enumerator = (IDictionaryEnumerator)this.GetTableEnumerator(this.Properties);
				// Entries are visited in whatever order the enumerator from GetTableEnumerator
				// yields them, and that order is carried into the stored text.
				while (this.AdvanceEnumerator(enumerator))
				{
					// Five parts per entry: the text so far, the escaped key, a separator, the
					// escaped value, and a terminator. Joining them appends one pair, so two
					// entries give pair one followed by pair two.
					string[] parts = new string[5];
					parts[0] = properties;
					// The key gets two substitutions in sequence; the second runs on the output of
					// the first, so swapping them could change the result when their patterns
					// overlap.
					parts[1] = (string)this.ReplaceText(this.ReplaceText(this.GetEntryKey(enumerator).ToString(), ResourceLookup.MessageTable.GetString(15440), ResourceLookup.MessageTable.GetString(15446)), ResourceLookup.MessageTable.GetString(15462), ResourceLookup.MessageTable.GetString(15468));
					parts[2] = ResourceLookup.MessageTable.GetString(15484);
					// The value is escaped the same way with its own pair of substitutions,
					// applied after the value is converted with ToString.
					parts[3] = (string)this.ReplaceText(this.ReplaceText(this.GetEntryValue(enumerator).ToString(), ResourceLookup.MessageTable.GetString(15490), ResourceLookup.MessageTable.GetString(15496)), ResourceLookup.MessageTable.GetString(15512), ResourceLookup.MessageTable.GetString(15518));
					parts[4] = ResourceLookup.MessageTable.GetString(15534);
					properties = (string)this.JoinStrings(parts);
				}
				// This substitution runs on the whole joined string, not on each part, so it can
				// also match text formed where one pair's terminator meets the next pair's key.
				properties = (string)this.ReplaceText(properties, ResourceLookup.MessageTable.GetString(15540), ResourceLookup.MessageTable.GetString(15546));
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15552), properties, "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15610), this.IsPersisted.ToString(), "");
				// The first section is appended only after all its entries are set; entries saved
				// to this model after this call would not be covered by this append.
				this.AddEntry(this.ReadWriterBuffer(result), model);

				// A fresh record is created rather than reusing the previous one, so entries from
				// the first section do not carry into the second.
				model = new AesFileCipher.LicenseRecord(ResourceLookup.MessageTable.GetString(15674));
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15704), this.IsUpdateAvailable.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15754), this.IsRetrying.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15804), this.IsInitialized.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15856), this.IsFirstRun.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15908), this.IsSuspended.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(15970), this.IsFeatureEnabled.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16038), this.IsAccessGranted.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16102), this.IsHealthy.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16168), this.IsWarned.ToString(), "");
				// IsCompressed is written here and again a few lines below under a different key,
				// so both entries always carry the same value.
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16254), this.IsCompressed.ToString(), "");
				// Always writes the literal text False under this key, whatever the instance
				// holds.
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16312), false.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16356), this.IsOnline2.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16394), this.IsActivated2.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16432), this.HasSupport.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16474), this.AllowsExport.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16512), this.IsCompressed.ToString(), "");
				// The date is written as three parts of LastCheckTime, year, month and day, each
				// with its own format string, joined by ConcatThree in that order.
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16554), this.ConcatThree(
					this.LastCheckTime.Year.ToString(ResourceLookup.MessageTable.GetString(16614)),
					this.LastCheckTime.Month.ToString(ResourceLookup.MessageTable.GetString(16622)),
					this.LastCheckTime.Day.ToString(ResourceLookup.MessageTable.GetString(16630))), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16638), this.IsWatermarked.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16686), this.IsExtended.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16742), this.IsMigrated.ToString(), "");
				// The entries from here to the next date are numeric or enum members written with
				// their default ToString.
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16816), this.CurrentEvaluation.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16860), this.GracePeriodDays.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16904), this.UsageCount.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16946), this.DaysRemaining.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(16998), this.LastErrorCode.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(17066), this.MaxUsers.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(17114), this.GracePeriodDays2.ToString(), "");
				// This date entry also reads LastCheckTime, with different keys and format strings
				// from the earlier one, so both entries always derive from the same timestamp.
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(17172), this.ConcatThree(
					this.LastCheckTime.Year.ToString(ResourceLookup.MessageTable.GetString(17216)),
					this.LastCheckTime.Month.ToString(ResourceLookup.MessageTable.GetString(17224)),
					this.LastCheckTime.Day.ToString(ResourceLookup.MessageTable.GetString(17232))), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(17240), this.IsHeartbeatSent.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(17314), this.Token.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(17400), this.IsFloating.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(17462), this.IsFinished.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(17534), this.AllowsUpdates.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(17614), this.HasSupport2.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(17664), this.IsExpiryKnown.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(17718), this.Edition.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(17768), this.BuildNumber.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(17818), this.IsBlocked.ToString(), "");
				// The last entry of the second section renders ExpiryDate in the same three-part
				// year, month and day form.
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(17882), this.ConcatThree(
					this.ExpiryDate.Year.ToString(ResourceLookup.MessageTable.GetString(17932)),
					this.ExpiryDate.Month.ToString(ResourceLookup.MessageTable.GetString(17940)),
					this.ExpiryDate.Day.ToString(ResourceLookup.MessageTable.GetString(17948))), "");
				// Appends the second section after the first already in result.
				this.AddEntry(this.ReadWriterBuffer(result), model);

				// Third section, again a new record, holding product, vendor and display details.
				model = new AesFileCipher.LicenseRecord(ResourceLookup.MessageTable.GetString(17956));
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(17974), this.ProductVersion.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(18008), this.LicenseType.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(18050), this.Edition2.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(18100), this.Vendor.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(18140), this.IsBranded.ToString(), "");
				// As in the first section, this key is always written with an empty value.
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(18190), "", "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(18262), this.Publisher.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(18314), this.Website.ToString(), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(18362), this.WatermarkText.ToString(), "");
				// The two colours go through ColorToObject instead of ToString, so their stored
				// form depends on that conversion.
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(18426), this.ColorToObject(this.WatermarkColor), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(18486), this.ColorToObject(this.BackgroundColor), "");
				this.SaveSectionValues(model, ResourceLookup.MessageTable.GetString(18542), this.Comment.ToString(), "");
				// Appends the third and last section; result now holds all three records in build
				// order.
				this.AddEntry(this.ReadWriterBuffer(result), model);
				// Returns the stream only after every section has been appended; an exception
				// during any section means nothing is returned.
				return result;
			}
		}
	}
}
