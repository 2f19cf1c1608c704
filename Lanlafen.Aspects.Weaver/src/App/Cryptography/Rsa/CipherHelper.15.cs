/*
 * Holds a large set of flags, counters, paths, texts and key-related objects as public fields, and
 * gives them their starting values in the constructor. Other code reads and writes the fields
 * directly, with no properties or checks in between, so any value written is kept as is. Text-like
 * fields are typed object, so callers must cast them before use. ReleaseStream disposes the
 * resource that GetResource returns for the object held in EncryptionKey.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Drawing;

namespace App.Cryptography.Rsa
{
    internal sealed partial class CipherHelper
    {
        internal sealed partial class LicenseState
        {
            public bool IsActivated;
            public bool IsRegistered;
            public bool IsComplete;
            public bool IsLicensed;
            public object ConfigPath;
            public object CachePath;
            public object LogPath;
            public object SupportEmail;
            public bool HasExpiry;
            public object LicenseKey;
            public bool IsOffline;
            public bool IsValidated;
            public bool IsTampered;
            public bool IsDirty;
            public bool IsLocked;
            public bool IsRevoked;
            public bool IsFlagged;
            public bool IsUpgradable;
            public bool IsDemo2;
            public bool IsCommercial;
            public bool IsNetworkChecked;
            public bool IsCached;
            public bool IsRenewable;
            public bool IsSuspended;
            public bool IsActive;
            public bool IsDeactivated;
            public bool IsMigrated;
            public bool IsSigned;
            public bool IsHeartbeatOk;
            public int RetryCount;
            public bool IsReserved;
            public bool IsTimeLocked;
            public object BackupPath;
            public object BasePath;
            public bool IsWebActivation;
            public bool IsHardwareBound;
            public bool IsVerified;
            public bool IsEncrypted;
            public bool IsSyncPending;
            public bool IsAuditEnabled;
            public bool IsBackupUsed;
            public bool IsSealed;
            /// <summary>
            /// Internal rather than public. The constructor stores a ComputerInfoProvider here, and
            /// ReleaseStream reads it to find what to dispose.
            /// </summary>
            internal object EncryptionKey;
            public object RequestBody;
            public object ErrorMessage;
            public object LicenseFilePath;
            public object OutputPath;
            public object HostName;
            public object ActivationUrl;
            public bool IsOnlineMode;
            public bool IsProxyEnabled;
            public bool IsCompressed;
            public bool IsNotified;
            public bool IsRetrying;
            public bool IsUpdateCheckEnabled;
            public bool IsAborted;
            public System.DateTime IssuedAt;
            public object Reason;
            public bool IsHeartbeatSent;
            public bool IsAutoRenew;
            public bool IsExpired;
            public bool IsQuotaExceeded;
            public bool IsGraceActive;
            public bool IsLogged;
            public bool IsLicenseFileValid;
            public int ConnectionTimeout;
            public int ActiveSeats;
            public bool IsTrialActive;
            /// <summary>
            /// Neither this field nor EvaluationMode2 is set by the constructor, so both start at
            /// the enum's zero value.
            /// </summary>
            public License.EvaluationType EvaluationMode;
            public int MaxRetries;
            public int CheckIntervalDays;
            public int TimeoutSeconds;
            public int GraceDays;
            public bool IsInitialized;
            public object ProductName;
            public object Signature;
            public bool IsStarted;
            public bool IsPaused;
            public bool IsPromptEnabled;
            public object Salt;
            public object KeyContainerName;
            public object PublicKey;
            public object PrivateKey;
            public object Certificate;
            public object Thumbprint;
            public System.Drawing.Color StatusColor;
            public System.Drawing.Color AccentColor;
            public bool IsHighlighted;
            public bool IsDirtyCache;
            public object IconData;
            public bool IsBlocked;
            public bool IsPerpetual;
            public object Logger;
            public object Banner;
            public bool IsDemo;
            public System.DateTime CreatedAt;
            public bool IsExpired2;
            public License.EvaluationType EvaluationMode2;
            public int SeatCount;
            public object ErrorLog;
            public bool IsDebugMode;
            /// <summary>
            /// Internal like EncryptionKey. It starts as an empty byte array rather than null.
            /// </summary>
            internal object MachineId;

            /// <summary>
            /// Only the fields assigned here get non-default values. Every bool not listed stays
            /// false (for example IsActivated, IsLicensed, IsOffline, IsTrialActive and
            /// IsExpired2), and object fields not listed, such as Certificate's neighbours Logger
            /// and Banner, are set here, while any object field absent from the list stays null.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public LicenseState()
            {
                IsRegistered = true;
                IsComplete = true;
                // The paths and texts start as empty strings rather than null, so reading them
                // before anything else is stored yields a usable string.
                ConfigPath = "";
                CachePath = "";
                LogPath = "";
                SupportEmail = "";
                HasExpiry = true;
                LicenseKey = "";
                IsDirty = true;
                IsRevoked = true;
                IsUpgradable = true;
                IsActive = true;
                IsDeactivated = true;
                RetryCount = 9;
                IsTimeLocked = true;
                BackupPath = "";
                // BasePath, ProductName, Salt, KeyContainerName, PublicKey, PrivateKey,
                // Certificate, Thumbprint and Banner all come from StringTables.Strings.Get, each
                // with its own fixed index.
                BasePath = StringTables.Strings.Get(9882);
                IsAuditEnabled = true;
                IsBackupUsed = true;
                IsSealed = true;
                EncryptionKey = new CipherHelper.ComputerInfoProvider();
                RequestBody = "";
                ErrorMessage = "";
                LicenseFilePath = "";
                OutputPath = "";
                HostName = "";
                ActivationUrl = "";
                IsOnlineMode = true;
                IsProxyEnabled = true;
                IsNotified = true;
                IsRetrying = true;
                IsUpdateCheckEnabled = true;
                // IssuedAt and CreatedAt each make their own GetCurrentTime call.
                IssuedAt = GetCurrentTime();
                Reason = "";
                IsExpired = true;
                IsQuotaExceeded = true;
                IsGraceActive = true;
                ConnectionTimeout = 5;
                // ActiveSeats starts at -1 while SeatCount starts at 1. This is the only negative
                // default in the constructor; every other count or interval starts between 1 and
                // 14.
                ActiveSeats = -1;
                MaxRetries = 14;
                CheckIntervalDays = 10;
                TimeoutSeconds = 10;
                GraceDays = 5;
                IsInitialized = true;
                ProductName = StringTables.Strings.Get(10004);
                Signature = "";
                IsStarted = true;
                IsPaused = true;
                IsPromptEnabled = true;
                Salt = StringTables.Strings.Get(10030);
                KeyContainerName = StringTables.Strings.Get(10214);
                PublicKey = StringTables.Strings.Get(10858);
                PrivateKey = StringTables.Strings.Get(11128);
                Certificate = StringTables.Strings.Get(11472);
                Thumbprint = StringTables.Strings.Get(11866);
                // StatusColor comes from GetDefaultColor. AccentColor, on the next line, is built
                // from the fixed components 157, 211 and 252 through MakeColor.
                StatusColor = GetDefaultColor();
                AccentColor = MakeColor(157, 211, 252);
                IsDirtyCache = true;
                // A zero-length array rather than null, so reading Length gives 0 without a null
                // check. MachineId starts the same way.
                IconData = new byte[0];
                Logger = new CipherHelper.CompressionStream();
                Banner = StringTables.Strings.Get(12040);
                CreatedAt = GetCurrentTime();
                SeatCount = 1;
                // ErrorLog starts as an empty Hashtable instead of null, so entries can be added
                // or removed at once.
                ErrorLog = new System.Collections.Hashtable();
                MachineId = new byte[0];
            }

            /// <summary>
            /// Two guards make this do nothing when EncryptionKey is null or when GetResource
            /// returns null for it. Otherwise GetResource is called a second time, rather than its
            /// first result being reused, and that second result is passed to DisposeResource.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ReleaseStream()
            {
                if (EncryptionKey == null)
                {
                    return;
                }

                if (GetResource(EncryptionKey) == null)
                {
                    return;
                }

                DisposeResource(GetResource(EncryptionKey));
            }
        }
    }
}
