/*
 * Fills the record's ActionArguments with the request arguments as JSON and leaves them out for
 * credential-related actions. Apply leaves the record unchanged unless the content type equals
 * application/json exactly, the path contains none of the listed names, arguments exist, and no
 * earlier action set SkipArgumentsAction. A cancelled cancellationToken argument drops the record.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lanlafen.Aldelin.Host.Security;
using static System.Net.Mime.MediaTypeNames;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal class HideArgumentsAuditAction : IAuditModelAction
    {
        /// <summary>
        /// These are lowercased once so IsValidPath can match them by substring against a
        /// lowercased path.
        /// </summary>
        internal readonly string[] actionsWithHiddenArgs = new string[]
        {
                "Login".ToLower(),
                "ChangePassword".ToLower(),
                "WindowsLogin".ToLower(),
                "BarcodeLogin".ToLower(),
                "ApplicationLogin".ToLower(),
                "LoginCreatePassword".ToLower(),
                "LoginSetPassword".ToLower(),
                "ValidatePassword".ToLower(),
                "CreateUserLoginBarcodeAdd".ToLower(),
                "LoginBarcodeAdd".ToLower(),
                "LoginBarcodeEdit".ToLower(),
        };

        private const int MaximumArgValueLength = 200;

        public virtual bool Apply(AuditActionContext context, AuditActionModel resultModel)
        {
            if (context.ContentType != Application.Json || IsValidPath(context.Path) || context.ActionArguments == null || context.SkipArgumentsAction)
            {
                return true;
            }

            if(context.ActionArguments.Any(x => x.Key == "cancellationToken" && ((CancellationToken)x.Value).IsCancellationRequested))
            {
                return false;
            }

            resultModel.ActionArguments = GetArguments(context);
            return true;
        }

        private bool IsValidPath(string path)
        {
            string lowerCasePath = path.ToLower();

            // A true result means the arguments are hidden. Because this is a substring match,
            // /api/Account/BarcodeLogin lowercases to a path that contains login and is skipped.
            return actionsWithHiddenArgs.Any(x => lowerCasePath.Contains(x));
        }

        protected string GetArguments(AuditActionContext context)
        {
            IDictionary<string, object> args = context.ActionArguments;

            var settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;
            settings.Converters = new List<JsonConverter> { new TrimmingConverter(MaximumArgValueLength) };
            // TrimmingConverter cuts each string value to 200 characters, and null-valued
            // properties are omitted.
            string argString = JsonConvert.SerializeObject(args, settings);

            if (argString == "{}")
            {
                // An empty argument dictionary serializes to {} and is stored as null.
                argString = null;
            }

            return argString;
        }
    }
}
