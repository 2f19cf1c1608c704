/*
 * Checks setup wizard input and returns a localized error message, or no message when the input is
 * valid. ValidatePort parses a port and tests it against active TCP listeners, and ValidateUrl
 * builds on it for URL models. ValidateUser normalizes an account name and checks its credentials
 * against a domain or the local machine. The port and URL checks report success with null, but
 * ValidateUser reports it with an empty string.
 */
using System;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Net.NetworkInformation;

namespace Lanlafen.DORSANEX.Setup.MBALibrary.Helpers
{
    public static class ValidateHelper
    {
        /// <summary>
        /// A port equal to wizardModelUpdatePort skips the in-use test. For example, "8080" while
        /// 8080 is listening returns null when wizardModelUpdatePort is 8080, but returns
        /// Str_PortIsInUse when it is 80.
        /// </summary>
        public static string ValidatePort(string port, ushort wizardModelUpdatePort)
        {
            ushort newValue;
            if (ushort.TryParse(port, out newValue))
            {
                if (newValue != wizardModelUpdatePort && IsPortInUse(newValue))
                {
                    return string.Format(Strings.Str_PortIsInUse, port);
                }
                else if (newValue < 1 || newValue > 65535)
                {
                    return Strings.Str_InvalidPortValue;
                }
            }
            else
            {
                return Strings.Str_InvalidPortValue;
            }

            return null;
        }

        public static string ValidateUrl(UrlModel url, ushort wizardModelUpdatePort)
        {
            Uri uri = null;
            try
            {
                uri = new Uri(url.ResultUrl);
            }
            catch
            {
                // A Domain of "*" or "+" makes the URL fail to parse as a Uri. Those wildcard
                // hosts skip the address error and go on to the port check.
                if (url.Domain != "*" && url.Domain != "+")
                    return string.Format(Strings.Str_InvalidWebAddress, url.ResultUrl);
            }

            var result = ValidatePort(url.Port.ToString(), wizardModelUpdatePort);

            if (result != null)
                return string.Format(Strings.Str_InvalidWebAddress, url.ResultUrl) + "\n" + result;

            return null;
        }

        public static bool IsPortInUse(int port)
        {
            IPGlobalProperties ipProperties = IPGlobalProperties.GetIPGlobalProperties();
            // Only TCP listeners are checked. UDP ports in use are not detected.
            return ipProperties.GetActiveTcpListeners().Any(x => x.Port == port);
        }

        internal static string ValidateUser(string serviceUserName, string serviceUserPassword)
        {
            if (serviceUserName.Contains(@".\"))
            {
                // ".\svc" becomes "HOST\svc", which matches the machine-name test below and is
                // validated against the local machine.
                serviceUserName = serviceUserName.Replace(@".\", Environment.MachineName + @"\");
            }
            if (string.IsNullOrEmpty(serviceUserName))
            {
                return Strings.Str_UserName_Required;
            }

            if (string.IsNullOrEmpty(serviceUserPassword))
            {
                // An empty password is accepted only for names that start with "NT AUTHORITY\".
                if (!serviceUserName.ToUpperInvariant().StartsWith("NT AUTHORITY" + @"\"))
                {
                    return Strings.Str_Password_Not_Specified;
                }
            }

            // Qualified names that do not start with this machine's name are validated against a
            // domain. Bare names and "HOST\" names go to the local machine context instead.
            if ((serviceUserName.Contains("@") || serviceUserName.Contains(@"\")) && !serviceUserName.Contains(Environment.MachineName + @"\"))
            {
                if (serviceUserName.Contains("@") && serviceUserName.Contains(@"\"))
                {
                    return Strings.Str_Invalid_username;
                }

                string name, domain;
                if (serviceUserName.Contains("@"))
                {
                    var names = serviceUserName.Split('@');
                    if (names.Length != 2)
                    {
                        return Strings.Str_Invalid_username;
                    }

                    name = names[0];
                    domain = names[1];
                }
                else
                {
                    var names = serviceUserName.Split('\\');
                    if (names.Length != 2)
                    {
                        return Strings.Str_Invalid_username;
                    }

                    name = names[1];
                    domain = names[0];
                }

                // For "NT AUTHORITY\NetworkService" the domain is NT AUTHORITY, so no credential
                // check runs and the name passes.
                if (domain.ToUpperInvariant() != "NT AUTHORITY")
                    using (var principalContext = new PrincipalContext(ContextType.Domain, domain))
                    {
                        if (!principalContext.ValidateCredentials(name, serviceUserPassword))
                        {
                            return Strings.Str_Invalid_UserName_Or_Password;
                        }
                    }
            }
            else
                using (var principalContext = new PrincipalContext(ContextType.Machine))
                {
                    if (!principalContext.ValidateCredentials(serviceUserName, serviceUserPassword))
                    {
                        return Strings.Str_Invalid_UserName_Or_Password;
                    }
                }

            // An empty string, not null, means the account is valid.
            return string.Empty;
        }
    }
}
