/*
 * Builds a package state record with default values and can pass a resource held by its handle to
 * a release helper. The constructor assigns strings, flags, counts, dates, colours, empty byte
 * arrays, a settings object and a fresh handle, then passes the finished instance to a helper.
 * ReleaseHandle relies on Handle, which the constructor sets to a new object, and does nothing
 * when Handle or the value fetched from it is null.
 */
using System.Collections;
using System.Runtime.CompilerServices;

namespace Checksums
{
    internal sealed partial class AesCodec
    {
        internal sealed partial class PackagerState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public PackagerState()
            {
                aRxDv7Nh9ZrI2FU6s2d();
                IsLoaded = true;
                IsClosed = true;
                UserName = "";
                Title = "";
                Description = "";
                Footer = "";
                IsDirty = true;
                Prefix = "";
                IsVisible = true;
                IsEnabled = true;
                IsSelected = true;
                IsExpanded = true;
                IsLocked = true;
                RetryCount = 9;
                IsHidden = true;
                Label = "";
                // Several text defaults come from the shared literal table by index, not from
                // inline literals.
                Tooltip = StringLookup.LiteralTable.GetString(11772);
                IsFocused = true;
                PFF8Z1infy = true;
                IsCanceled = true;
                Handle = new AesCodec.ResourceHandle();
                Owner2 = "";
                Category = "";
                Caption = "";
                Summary = "";
                Remark = "";
                Notes = "";
                IsArchived = true;
                IsPaused = true;
                IsRunning = true;
                IsStarted = true;
                IsStopped = true;
                // CreatedAt and IssuedDate each take a separate call result, so the two values can
                // differ.
                CreatedAt = hRBQpjNSaeQLX2BnE3h();
                Reason = "";
                j8v2jsparG = true;
                IsHighlighted = true;
                Lat2rREO4Q = true;
                Uye29ZPjur = 5;
                Index = -1;
                Width = 14;
                Height = 10;
                Depth = 10;
                Level = 5;
                IsInitialized = true;
                FirstName = StringLookup.LiteralTable.GetString(11894);
                LastName = "";
                KRk2vosbir = true;
                IsReadOnly = true;
                IsRequired = true;
                Email = StringLookup.LiteralTable.GetString(11920);
                Phone = StringLookup.LiteralTable.GetString(12104);
                Street = StringLookup.LiteralTable.GetString(12748);
                City = StringLookup.LiteralTable.GetString(13018);
                Country = StringLookup.LiteralTable.GetString(13362);
                Zip = StringLookup.LiteralTable.GetString(13756);
                ForeColor = rnsLC9NKSvMsQ3fjuMy();
                BackColor = kEPvt1N7FEXegSZCuQv(157, 211, 252);
                IsExpired = true;
                // Payload and Buffer start as empty arrays, not null, so reading Length gives 0
                // without a null check.
                Payload = new byte[0];
                Context = new AesCodec.PackageSettings();
                Owner = StringLookup.LiteralTable.GetString(13930);
                IssuedDate = hRBQpjNSaeQLX2BnE3h();
                Quota = 1;
                // Properties starts as an empty Hashtable for later key lookups.
                Properties = new Hashtable();
                Buffer = new byte[0];
                // This call comes last, so the helper receives the instance with every field above
                // already assigned.
                dS5MuENzx8FdkKuJMiZ(this);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ReleaseHandle()
            {
                // The value from Handle is fetched twice: once for the null test and again on the
                // next line for the call.
                if (Handle != null && WCNLj6HWwnFsScy6Svc(Handle) != null)
                {
                    kLfpaIHPePflUXU4J4G(WCNLj6HWwnFsScy6Svc(Handle));
                }
            }
        }
    }
}
