/*
 * Builds a writer object nested in the cipher class, filling its flags, sizes, text fields,
 * timestamps and helper objects with starting values, and can later release the key held by its
 * KeyProtector. The constructor calls InitializeRuntime before any assignment and hands the
 * finished object to InitializeInstance last.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace App.Cryptography
{
	internal sealed partial class AesCipher
	{
		internal sealed partial class ArchiveWriter
		{
			/// <summary>
			/// InitializeInstance receives this only after every field is assigned, so any new
			/// field defaults belong before that final call.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ArchiveWriter()
			{
				InitializeRuntime();
				IsInitialized = true;
				IsCompressed = true;
				HeaderText = "";
				Description = "";
				BodyText = "";
				Label = "";
				IsVisible = true;
				Caption = "";
				IsEnabled2 = true;
				IsSelected = true;
				IsLocked = true;
				IsHidden = true;
				IsExpanded = true;
				Level = 9;
				IsDirty = true;
				SeparatorText = "";
				// Header and the other decoded texts come from DecodeStringTable, keyed by integer
				// offsets, rather than from literals.
				Header = Native.Interop.IntegrityGuard.DecodeStringTable(11812);
				IsFocused = true;
				IsChecked = true;
				IsBusy = true;
				Protector = new KeyProtector();
				Footer = "";
				Prefix = "";
				Suffix = "";
				Notes = "";
				Hint = "";
				Separator = "";
				IsMarked = true;
				IsSorted = true;
				IsReadOnly = true;
				IsPinned = true;
				IsArchived2 = true;
				CreatedAt = GetNow();
				Owner2 = "";
				IsEnabled = true;
				IsAnimated = true;
				IsDeleted = true;
				Columns = 5;
				SelectedIndex = -1;
				Width = 14;
				Height = 10;
				MaxUsers = 10;
				Margin = 5;
				IsMultiline = true;
				Icon = Native.Interop.IntegrityGuard.DecodeStringTable(11934);
				Link = "";
				IsOpen = true;
				IsVerified = true;
				IsSaved = true;
				Unit = Native.Interop.IntegrityGuard.DecodeStringTable(11960);
				Font = Native.Interop.IntegrityGuard.DecodeStringTable(12144);
				Culture = Native.Interop.IntegrityGuard.DecodeStringTable(12788);
				Fallback = Native.Interop.IntegrityGuard.DecodeStringTable(13058);
				Symbol = Native.Interop.IntegrityGuard.DecodeStringTable(13402);
				Message = Native.Interop.IntegrityGuard.DecodeStringTable(13796);
				ForegroundColor = GetDefaultColor();
				BackgroundColor = ColorFromRgb(157, 211, 252);
				IsHidden2 = true;
				// Buffer and Payload start as empty arrays rather than null, so code reading them
				// sees Length 0.
				Buffer = new byte[0];
				Certificate = new CompressionStream();
				Owner = Native.Interop.IntegrityGuard.DecodeStringTable(13970);
				CreatedDate = GetNow();
				Version = 1;
				Metadata = new Hashtable();
				Payload = new byte[0];
				InitializeInstance(this);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ReleaseProtector()
			{
				// The two null checks mean ReleaseKey is skipped when no protector exists or it
				// holds no key. GetProtectedKey is called once for the check and again for the
				// release.
				if (Protector != null && GetProtectedKey(Protector) != null)
				{
					ReleaseKey(GetProtectedKey(Protector));
				}
			}
		}
	}
}
