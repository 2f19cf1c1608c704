/*
 * Holds the constant pipe name used by PipeClientFactory.CreateStream, along with the tags and
 * separator characters for task-mode arguments.
 */
using System.Security.Cryptography;






using System.Security.Principal;


using System.Management;


using PipeClient;
using System.Runtime.CompilerServices;
namespace PipeConstants
{
    internal static class PipeSettings
    {
        internal class PipeSettings2
        {
            /// <summary>
            /// CreateStream opens streams to this name, so a server must listen on the same name
            /// for a connect to succeed.
            /// </summary>
            public const string PipeName = "DataObjectsLicenseManagerPipe";


            [MethodImpl(MethodImplOptions.NoInlining)]
            public PipeSettings2()
            {
            }


            /// <summary>
            /// The task mode's argument tags (/c, /lf:file, /hlf:file, /extra:info), which
            /// Launcher.RunTask reads.
            /// </summary>
            internal static class ResultTags
            {
                public const string ClientTag = "c";
                public const string LicenseFileTag = "lf";
                public const string HelperFileTag = "hlf";
                public const string ExtraTag = "extra";
            }


            /// <summary>
            /// These are the two characters around a tag: '/' starts it and ':' splits the tag from
            /// its value, as in /lf:file.
            /// </summary>
            internal static class PathSeparators
            {
                public const char ForwardSlash = '/';


                public const char Colon = ':';
            }
        }
    }
}
