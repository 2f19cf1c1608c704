/*
 * Holds a flat record of flags, numbers, text, colours and containers for Crc32Support and gives
 * each field a fixed starting value when an instance is built. The constructor sets every field:
 * most flags to true, most text fields to empty strings, some text fields to entries read from
 * StringTable.Messages by numeric id, and the byte and table fields to empty containers.
 * ReleaseAlgorithm is the one action beyond construction; it takes the object kept in the
 * AlgorithmHolder made here and passes it to ClearAlgorithm.
 */
using System.Text;
using System.Collections;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography;
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Linq;
using System.Reflection.Emit;
using System.Resources;
using System.Drawing;
namespace App.Licensing
{
    internal sealed partial class Crc32Support
    {
        internal sealed partial class ExportState
        {
            /// <summary>
            /// Fields are public and have no initializers; they get their starting values in the
            /// constructor, and callers may change any of them at any time.
            /// </summary>
            public bool IsLoaded;

            public bool IsEnabled2;

            /// <summary>
            /// The text fields are typed object although the constructor stores strings in them, so
            /// a reader must cast them back to string.
            /// </summary>
            public object Caption;

            public object FooterText;

            public object BodyText;

            public object Description;

            public bool IsVisible;

            public object Prefix;

            public bool IsEnabled;

            public bool IsChecked;

            public bool IsExpanded;

            public bool IsSelected;

            public bool IsFocused;

            public int Priority;

            public bool IsReadOnly;

            public object Footer;

            public object Header;

            public bool IsHidden;

            public bool IsDirty;

            public bool IsCached;

            /// <summary>
            /// Internal, unlike most fields; ReleaseAlgorithm depends on it and returns early if it
            /// is null.
            /// </summary>
            internal object AlgorithmHolder;

            public object Comment;

            public object Notes;

            public object Owner;

            public object Author;

            public object Category;

            public object Label;

            public bool IsPinned;

            public bool IsLocked;

            public bool IsArchived;

            public bool IsDeleted;

            public bool IsPublished;

            public DateTime CreatedAt;

            public object Suffix;

            public bool IsExpired;

            public bool IsRegistered;

            public bool IsActive;

            public int Width;

            public int Index;

            public int Depth;

            public int Retries;

            public int Height;

            public int DeviceCount;

            public bool IsValid;

            public object Key;

            public object Name;

            public bool IsRunning;

            public bool IsBusy;

            public bool IsClosed;

            public object Value;

            public object Icon;

            public object Path;

            public object Url;

            public object Source;

            public object Target;

            public Color BackColor;

            public Color BorderColor;

            public bool IsSupported;

            /// <summary>
            /// Typed object but set to a zero-length byte array, so reading its length works
            /// straight after construction.
            /// </summary>
            public object MachineId;

            public object ReportSource;

            public object ContactEmail;

            public DateTime ExpiryDate;

            public int LicenseCount;

            /// <summary>
            /// Hashtable is non-generic, so keys and values come back as object and need casts.
            /// </summary>
            public object Lookup;

            internal object Data;

            /// <summary>
            /// NoInlining stops the JIT from merging the constructor into its callers, so it keeps
            /// its own stack frame.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public ExportState()
            {
                IsLoaded = true;
                IsEnabled2 = true;
                Caption = "";
                FooterText = "";
                BodyText = "";
                Description = "";
                IsVisible = true;
                Prefix = "";
                IsEnabled = true;
                IsChecked = true;
                IsExpanded = true;
                IsSelected = true;
                IsFocused = true;
                Priority = 9;
                IsReadOnly = true;
                Footer = "";
                // Header and the later text fields from StringTable.Messages are filled by id, so
                // their text comes from that table rather than from this file.
                Header = StringTable.Messages.GetString(9922);
                IsHidden = true;
                IsDirty = true;
                IsCached = true;
                // A fresh holder per instance, so ReleaseAlgorithm on one ExportState does not
                // touch another's holder.
                AlgorithmHolder = new Crc32Support.AlgorithmHolder();
                Comment = "";
                Notes = "";
                Owner = "";
                Author = "";
                Category = "";
                Label = "";
                IsPinned = true;
                IsLocked = true;
                IsArchived = true;
                IsDeleted = true;
                IsPublished = true;
                // CreatedAt and ExpiryDate are each set by a separate GetCurrentTime call.
                CreatedAt = GetCurrentTime();
                Suffix = "";
                IsExpired = true;
                IsRegistered = true;
                IsActive = true;
                Width = 5;
                // Index starts at -1, which lies outside any zero-based position, unlike the other
                // counters, which start positive.
                Index = -1;
                Depth = 14;
                Retries = 10;
                Height = 10;
                DeviceCount = 5;
                IsValid = true;
                Key = StringTable.Messages.GetString(10044);
                Name = "";
                IsRunning = true;
                IsBusy = true;
                IsClosed = true;
                Value = StringTable.Messages.GetString(10070);
                Icon = StringTable.Messages.GetString(10254);
                Path = StringTable.Messages.GetString(10898);
                Url = StringTable.Messages.GetString(11168);
                Source = StringTable.Messages.GetString(11512);
                Target = StringTable.Messages.GetString(11906);
                BackColor = GetDefaultColor();
                BorderColor = CreateColor(157, 211, 252);
                IsSupported = true;
                // MachineId and Data get separate empty arrays, so writes through one field do not
                // show up in the other.
                MachineId = new byte[0];
                ReportSource = new Crc32Support.ReportDocument();
                ContactEmail = StringTable.Messages.GetString(12080);
                ExpiryDate = GetCurrentTime();
                LicenseCount = 1;
                Lookup = new Hashtable();
                Data = new byte[0];
            }

            /// <summary>
            /// Kept as its own stack frame for the same reason as the constructor.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ReleaseAlgorithm()
            {
                // Guards the GetHeldAlgorithm calls below; with a null holder the method does
                // nothing.
                if (AlgorithmHolder != null)
                {
                    // If the holder has nothing in it, ClearAlgorithm is skipped, so it is never
                    // handed null from here.
                    if (GetHeldAlgorithm(AlgorithmHolder) != null)
                    {
                        // GetHeldAlgorithm is called a second time here rather than reusing the
                        // value from the check above.
                        ClearAlgorithm(GetHeldAlgorithm(AlgorithmHolder));
                    }
                }
            }
        }
    }
}
