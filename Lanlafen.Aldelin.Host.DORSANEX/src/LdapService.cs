/*
 * Looks up user accounts either in an LDAP directory or, when the credentials carry no domain
 * name, among local Windows accounts read through CIM. Each directory lookup builds a search base
 * from the domain name, then opens and binds a fresh connection with GetLdapConnection. It sends a
 * search that keeps only enabled person objects of class user and maps each result entry to an
 * ActiveDirectoryUser. The nested SimpleSecurityIdentifier parser turns the binary objectsid
 * attribute into its S-1-... text form. Connections live for a single call and are disposed by
 * using blocks, and search exceptions are logged and rethrown.
 */
using System.DirectoryServices.Protocols;
using System.Net;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using DORSANEX.Core.Logging;
using Microsoft.Extensions.Logging;
using Microsoft.Management.Infrastructure;
using Lanlafen.Aldelin.Host.Security;
using Exception = System.Exception;
using LdapConnection = System.DirectoryServices.Protocols.LdapConnection;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class LdapService : ILdapService
    {
        private readonly ILogger<LdapService> logger;

        /// <summary>
        /// Turns a dotted DNS domain into a search base by prefixing each label with dc= and
        /// joining the labels with commas, e.g. corp.example.com becomes dc=corp,dc=example,dc=com.
        /// A single-label name such as corp yields dc=corp, and the input must not be null.
        /// </summary>
        private static string GetDistinguishedName(string domainName)
        {
            return domainName.Split('.').Select(name => "dc=" + name).Aggregate((a, b) => a + "," + b);
        }

        private static LdapConnection GetLdapConnection( DomainCredentials domainCredentials)
        {
            // The port follows the SSL flag: 636 for LDAPS, otherwise 389 for plain LDAP.
            var ipAddress = domainCredentials.SSL ? 636 : 389;

            var networkCredential = new NetworkCredential(domainCredentials.UserName, domainCredentials.Password);

            // The third argument marks ServerName as a fully qualified DNS host name, and the
            // fourth selects a connection-oriented (TCP) connection rather than a connectionless
            // one.
            var identifier = new LdapDirectoryIdentifier(domainCredentials.ServerName, ipAddress, true, false);

            // Basic authentication does a simple bind with the name and password, which are
            // protected on the wire only when SecureSocketLayer is on. Referrals are not followed,
            // so results come only from the named server.
            var connection = new LdapConnection(identifier, networkCredential)
            {
                AuthType = AuthType.Basic,
                SessionOptions =
                {
                    SecureSocketLayer = domainCredentials.SSL,
                    ProtocolVersion = 3,
                    ReferralChasing = ReferralChasingOptions.None
                }
            };

            connection.Timeout = TimeSpan.FromMinutes(1);
            // Binding inside the factory means wrong credentials or an unreachable server throw
            // before any search is sent. The caller owns the returned connection and must dispose
            // it.
            connection.Bind();

            return connection;
        }

        /// <summary>
        /// Converts a binary SID, such as an objectsid attribute value, into text; null or
        /// malformed bytes throw from the parser.
        /// </summary>
        private static string GetSidString(byte[] bytes) => new SimpleSecurityIdentifier(bytes, 0).ToString();

        /// <summary>
        /// Escapes the characters that are special in an LDAP search filter string (as in RFC
        /// 4515), so a value can't close or widen the filter; e.g. j*(x) becomes j\2a\28x\29. Null
        /// and empty input is returned unchanged.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            var builder = new StringBuilder();
            foreach (var ch in value)
            {
                switch (ch)
                {
                    case '\\':
                        builder.Append(@"\5c");
                        break;
                    case '*':
                        builder.Append(@"\2a");
                        break;
                    case '(':
                        builder.Append(@"\28");
                        break;
                    case ')':
                        builder.Append(@"\29");
                        break;
                    case '\0':
                        builder.Append(@"\00");
                        break;
                    default:
                        builder.Append(ch);
                        break;
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Finds one local Windows user account by its SID string through the CIM Win32_UserAccount
        /// class. Returns null on non-Windows hosts or when no account matches.
        /// </summary>
        private ActiveDirectoryUser? GetLocalWindowsUser(string objectSid)
        {
            if (!OperatingSystem.IsWindows())
            {
                return null;
            }

            // A null computer name opens a session to the local machine, and FirstOrDefault
            // completes the query before the session is disposed.
            using (var session = CimSession.Create(null))
            {
                var user = session.EnumerateInstances(@"root\cimv2", "Win32_UserAccount")
                    .Where(u =>
                    {
                        // Each unbraced if guards the next, so only an account that is local, not
                        // disabled, not locked out, of SIDType 1 and not named HomeGroupUser$
                        // reaches the SID comparison. Failing any test falls through to return
                        // false, and the parse throws if the SIDType value is absent.
                        if (u.CimInstanceProperties["LocalAccount"].Value is bool and true)
                        if (u.CimInstanceProperties["Disabled"].Value is bool and false)
                        if (u.CimInstanceProperties["Lockout"].Value is bool and false)
                        if (int.Parse(u.CimInstanceProperties["SIDType"].Value.ToString()!) == 1)
                        if (u.CimInstanceProperties["Name"].Value.ToString() != "HomeGroupUser$")
                        return u.CimInstanceProperties["SID"].Value.ToString() == objectSid;
                        return false;
                    })
                    .FirstOrDefault();

                if (user == null)
                {
                    return null;
                }

                return new ActiveDirectoryUser()
                {
                    FullName = user.CimInstanceProperties["FullName"].Value.ToString()!,
                    Login = user.CimInstanceProperties["Name"].Value.ToString()!,
                    Sid = user.CimInstanceProperties["SID"].Value.ToString()!,
                };
            }
        }

        /// <summary>
        /// Lists every local account that passes the same filters as GetLocalWindowsUser, without
        /// the SID match; returns an empty array off Windows.
        /// </summary>
        private ActiveDirectoryUser[] GetLocalWindowsUsers()
        {
            if (!OperatingSystem.IsWindows())
            {
                return [];
            }

            using (var session = CimSession.Create(null))
            {
                // ToArray materializes the results inside the using block, because the lazy
                // enumeration needs the session that is disposed when the block ends.
                return session.EnumerateInstances(@"root\cimv2", "Win32_UserAccount")
                    .Where(u =>
                    {
                        if (u.CimInstanceProperties["LocalAccount"].Value is bool and true)
                        if (u.CimInstanceProperties["Disabled"].Value is bool and false)
                        if (u.CimInstanceProperties["Lockout"].Value is bool and false)
                        if (int.Parse(u.CimInstanceProperties["SIDType"].Value.ToString()!) == 1)
                        return u.CimInstanceProperties["Name"].Value.ToString() != "HomeGroupUser$";
                        return false;
                    })
                    .Select(x => new ActiveDirectoryUser()
                    {
                        FullName = x.CimInstanceProperties["FullName"].Value.ToString()!,
                        Login = x.CimInstanceProperties["Name"].Value.ToString()!,
                        Sid = x.CimInstanceProperties["SID"].Value.ToString()!,
                    }).ToArray();
            }
        }

        /// <summary>
        /// Maps one LDAP entry to a user. objectsid is read unconditionally and must hold a byte
        /// array, while the ?. on the other attributes leaves a property null when the entry lacks
        /// that attribute; only the first value of each attribute is used.
        /// </summary>
        private ActiveDirectoryUser GetActiveDirectoryUser(SearchResultEntry entry)
        {
            var objectSid = GetSidString(entry.Attributes["objectsid"][0] as byte[]);
            var fullName = entry.Attributes["name"]?[0].ToString();
            var firstName = entry.Attributes["givenname"]?[0].ToString();
            var lastName = entry.Attributes["sn"]?[0].ToString();
            var login = entry.Attributes["samaccountname"]?[0].ToString();

            return new ActiveDirectoryUser()
            {
                Sid = objectSid,
                FullName = fullName,
                FirstName = firstName,
                LastName = lastName,
                Login = login,
            };
        }

        /// <summary>
        /// Returns the enabled domain user whose objectSid matches, or falls back to the local
        /// account lookup when DomainName is null or empty. Null means there was no match or a
        /// non-success result code.
        /// </summary>
        public ActiveDirectoryUser? GetUser(DomainCredentials domainCredentials, string objectSid)
        {
            if (string.IsNullOrEmpty(domainCredentials.DomainName))
            {
               return GetLocalWindowsUser(objectSid);
            }

            var distinguishedName = GetDistinguishedName(domainCredentials.DomainName);
            // Asks the server for at most 50 entries per response page.
            var pageResultRequestControl = new PageResultRequestControl(50);
            var objectSidFilter = LdapObjectSidFilterBuilder.BuildObjectSidFilter(objectSid);
            // objectClass user plus objectCategory person limit results to user accounts. The
            // 1.2.840.113556.1.4.803 bitwise-AND rule on useraccountcontrol with value 2 drops
            // accounts whose disabled flag is set, and objectSidFilter is appended as one more AND
            // term; default for the attribute list requests all attributes.
            var searchRequest = new SearchRequest(distinguishedName,
                $"(&(objectClass=user)(objectCategory=person)(!(useraccountcontrol:1.2.840.113556.1.4.803:=2)){objectSidFilter})",
                SearchScope.Subtree,
                default);
            searchRequest.Controls.Add(pageResultRequestControl);
            using (var ldapConnection = GetLdapConnection(domainCredentials))
            {
                // The connection is opened before the try, so bind errors propagate from here
                // without being logged.
                try
                {
                    var response = ldapConnection.SendRequest(searchRequest);
                    if (response.ResultCode != ResultCode.Success)
                    {
                        logger.LogWarning($"LDAP request finished with wrong result code '{response.ResultCode}'");
                        return null;
                    }

                    if (response is SearchResponse searchResponse)
                    {
                        foreach (SearchResultEntry entry in searchResponse.Entries)
                        {
                            // Returns from inside the loop, so only the first entry of the single
                            // requested page is used.
                            return GetActiveDirectoryUser(entry);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and rethrown, so callers still see the failure, and
                    // the using block still disposes the connection.
                    logger.LogError(ex, "Error during get domain users");
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Collects every enabled domain user across all result pages, or lists local accounts when
        /// DomainName is null or empty.
        /// </summary>
        public ActiveDirectoryUser[] GetUsers(DomainCredentials domainCredentials)
        {
            if (string.IsNullOrEmpty(domainCredentials.DomainName))
            {
                return GetLocalWindowsUsers();
            }

            var distinguishedName = GetDistinguishedName(domainCredentials.DomainName);
            var pageResultRequestControl = new PageResultRequestControl(50);
            var searchRequest = new SearchRequest(distinguishedName,
                $"(&(objectClass=user)(objectCategory=person)(!(useraccountcontrol:1.2.840.113556.1.4.803:=2)))",
                SearchScope.Subtree,
                default);
            searchRequest.Controls.Add(pageResultRequestControl);
            using (var ldapConnection = GetLdapConnection(domainCredentials))
            {
                var users = new List<ActiveDirectoryUser>();
                try
                {
                    // Each response carries a cookie that is copied into the same request control,
                    // and the request is resent until the server returns an empty cookie. With 120
                    // matching users and a page size of 50, three requests return 50, 50 and 20
                    // entries, and the third cookie is empty.
                    while (true)
                    {
                        var response = ldapConnection.SendRequest(searchRequest);
                        // A non-success code stops paging and returns the users gathered so far
                        // instead of throwing.
                        if (response.ResultCode != ResultCode.Success)
                        {
                            logger.LogWarning($"LDAP request finished with wrong result code '{response.ResultCode}'");
                            break;
                        }
                        if (response is SearchResponse searchResponse)
                        {
                            foreach(SearchResultEntry entry in searchResponse.Entries)
                            {
                                var user = GetActiveDirectoryUser(entry);
                                users.Add(user);
                            }
                        }
                        // Takes the first response control as the paging response; the cast throws
                        // if it has another type, and the indexer throws if the server returned no
                        // control.
                        var searchResponseControl = (PageResultResponseControl)response.Controls[0];
                        if (searchResponseControl.Cookie.Length == 0)
                        {
                            break;
                        }
                        pageResultRequestControl.Cookie = searchResponseControl.Cookie;
                    }
                }
                catch (Exception ex)
                {
                    logger.LogError(ex, "Error during get domain users");
                    throw;
                }
                return users.ToArray();
            }
        }

        /// <summary>
        /// Resolves a logon name to the SID string of an enabled user by matching sAMAccountName,
        /// and returns the first entry found. Returns null on a non-success code or when nothing
        /// matches. It has no local-account branch and sends a single request without a paging
        /// control.
        /// </summary>
        public string? GetSidByLogin(DomainCredentials domainCredentials, string login)
        {
            // The login is escaped before it goes into the filter, so characters such as * are
            // matched literally.
            var searchRequest = new SearchRequest(GetDistinguishedName(domainCredentials.DomainName),
                $"(&(objectClass=user)(objectCategory=person)(!(useraccountcontrol:1.2.840.113556.1.4.803:=2))" +
                "(samaccountname=" + EscapeLdapFilterValue(login) + "))",
                SearchScope.Subtree,
                default);
            using (var ldapConnection = GetLdapConnection(domainCredentials))
            {
                var response = ldapConnection.SendRequest(searchRequest);
                if (response.ResultCode != ResultCode.Success ||
                    response is not SearchResponse searchResponse ||
                    searchResponse.Entries.Count == 0)
                {
                    return null;
                }

                return GetSidString(searchResponse.Entries[0].Attributes["objectsid"][0] as byte[]);
            }
        }

        public LdapService(ILogger<LdapService> logger)
        {
            this.logger = logger;
        }

        /// <summary>
        ///  Represents a security identifier (SID) and provides marshaling and comparison operations for SIDs. This class can be inherited.
        /// </summary>
        private class SimpleSecurityIdentifier
        {
            /// <summary>
            ///  Specifies the maximum number of subauthorities in a security identifier, SID.
            /// </summary>
            internal const int MaxSubAuthorities = 15;

            /// <summary>
            ///Specifies the minimum size of a binary representation of a security identifier, SID.
            /// </summary>
            public static readonly int MinBinaryLength = 8;

            /// <summary>
            ///  Specifies the maximum value for the the high _identifierAuthority value.
            /// </summary>
            internal const long MaxIdentifierAuthority = 0xFFFFFFFFFFFF;

            /// <summary>
            /// Names common authorities. The enum is long-backed, so any 48-bit authority parsed
            /// from bytes is held even when no name matches it.
            /// </summary>
            internal enum IdentifierAuthority : long
            {
                NullAuthority = 0,
                WorldAuthority = 1,
                LocalAuthority = 2,
                CreatorAuthority = 3,
                NonUniqueAuthority = 4,
                NTAuthority = 5,
                SiteServerAuthority = 6,
                InternetSiteAuthority = 7,
                ExchangeAuthority = 8,
                ResourceManagerAuthority = 9,
            }

            /// <summary>
            /// Revision 1 is the only revision accepted when parsing and the one written when
            /// rebuilding the binary form.
            /// </summary>
            internal static byte Revision => 1;

            private IdentifierAuthority _identifierAuthority;

            private int[] _subAuthorities;

            /// <summary>
            /// Rebuilt from the parsed parts by CreateFromParts.
            /// </summary>
            private byte[] _binaryForm;

            /// <summary>
            /// Caches the text form after the first ToString call.
            /// </summary>
            private string _sddlForm;

            /// <summary>
            /// Validates the parts and stores them, then rebuilds the binary layout. Byte 0 holds
            /// the revision and byte 1 the subauthority count, bytes 2-7 hold the authority
            /// big-endian, then four bytes follow per subauthority, little-endian. Five
            /// subauthorities give 8 + 4*5 = 28 bytes.
            /// </summary>
            private void CreateFromParts(IdentifierAuthority identifierAuthority, ReadOnlySpan<int> subAuthorities)
            {
                if (subAuthorities.Length > MaxSubAuthorities)
                {
                    throw new ArgumentOutOfRangeException(nameof(subAuthorities.Length), subAuthorities.Length, "IdentityReference_InvalidNumberOfSubauthorities");
                }

                // The authority must fit in the six bytes of the binary form, i.e. 0 to 2^48-1.
                if ((long)identifierAuthority is < 0 or > MaxIdentifierAuthority)
                {
                    throw new ArgumentOutOfRangeException(nameof(identifierAuthority), identifierAuthority, "IdentityReference_IdentifierAuthorityTooLarge");
                }

                _identifierAuthority = identifierAuthority;
                _subAuthorities = subAuthorities.ToArray();
                _binaryForm = new byte[checked(8 + 4 * _subAuthorities.Length)];
                _binaryForm[0] = Revision;
                _binaryForm[1] = (byte)_subAuthorities.Length;
                for (var i = 0; i < 6; i++)
                {
                    // Shifts of 40, 32 down to 0 bits put the most significant authority byte
                    // first; authority 5 is written as 00 00 00 00 00 05.
                    _binaryForm[2 + i] = (byte)(((long)_identifierAuthority >> ((5 - i) * 8)) & 0xFF);
                }
                for (var j = 0; j < _subAuthorities.Length; j++)
                {
                    for (byte b = 0; b < 4; b++)
                    {
                        // Writes the low byte first: subauthority 21 (0x15) becomes 15 00 00 00.
                        _binaryForm[8 + 4 * j + b] = (byte)(_subAuthorities[j] >> (b * 8));
                    }
                }
            }

            /// <summary>
            /// Parses a binary SID starting at offset. In order, it checks the offset, an 8-byte
            /// header, the revision byte, a count of at most 15 and that the array holds all 8 +
            /// 4*count bytes; each failed check throws before any field is set.
            /// </summary>
            private void CreateFromBinaryForm(byte[] binaryForm, int offset)
            {
                ArgumentNullException.ThrowIfNull(binaryForm, nameof(binaryForm));

                if (offset < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(offset));
                }

                if (binaryForm.Length - offset < MinBinaryLength)
                {
                    throw new ArgumentOutOfRangeException(nameof(binaryForm), "ArgumentOutOfRange_ArrayTooSmall");
                }

                if (binaryForm[offset] != Revision)
                {
                    throw new ArgumentException("IdentityReference_InvalidSidRevision", nameof(binaryForm));
                }

                var numSubAuths = binaryForm[offset + 1];
                if (numSubAuths > MaxSubAuthorities)
                {
                    throw new ArgumentException("SR.IdentityReference_InvalidNumberOfSubauthorities", nameof(binaryForm));
                }

                var length = checked(8 + (4 * numSubAuths));
                if (binaryForm.Length - offset < length)
                {
                    throw new ArgumentException("ArgumentOutOfRange_ArrayTooSmall", nameof(binaryForm));
                }

                // Sized for the maximum of 15 so it can live on the stack, then sliced to the real
                // count for CreateFromParts, which copies it into an array.
                Span<int> subAuthorities = stackalloc int[MaxSubAuthorities];
                // The authority is read big-endian from bytes 2 to 7 after the revision and count
                // bytes.
                var identifierAuthority =
                    (IdentifierAuthority)(long)(
                               ((ulong)binaryForm[offset + 2] << 40) +
                               ((ulong)binaryForm[offset + 3] << 32) +
                               ((ulong)binaryForm[offset + 4] << 24) +
                               ((ulong)binaryForm[offset + 5] << 16) +
                               ((ulong)binaryForm[offset + 6] << 8) +
                                binaryForm[offset + 7]);
                for (byte i = 0; i < numSubAuths; i++)
                {
                    // Subauthorities are read little-endian. The top byte shifted by 24 can set
                    // the sign bit, so values of 2^31 and above are stored as negative ints.
                    subAuthorities[i] =
                               binaryForm[offset + 8 + (4 * i)] +
                              (binaryForm[offset + 8 + (4 * i) + 1] << 8) +
                              (binaryForm[offset + 8 + (4 * i) + 2] << 16) +
                              (binaryForm[offset + 8 + (4 * i) + 3] << 24);
                }

                CreateFromParts(identifierAuthority, subAuthorities.Slice(0, numSubAuths));
            }

            /// <summary>
            /// Builds and caches the text form S-1-authority-sub1-...-subN; e.g. authority 5 with
            /// subauthorities 21 and 1001 gives S-1-5-21-1001.
            /// </summary>
            public override string ToString()
            {
                // https://learn.microsoft.com/en-us/openspecs/windows_protocols/MS-DTYP/f992ad60-0fe4-4b87-9fed-beb478836861
                // 1-byte unsigned integer revision level (0x01)
                // 6-byte unsigned integer identifier authority value
                if (_sddlForm != null)
                {
                    return _sddlForm;
                }

                // Covers the worst case: 4 chars for S-1-, up to 20 digits for a ulong authority,
                // and up to 11 chars (a dash plus 10 uint digits) for each of 15 subauthorities,
                // 189 in all, so TryFormat never runs out of room.
                Span<char> result = stackalloc char[4 + 20 + (11 * MaxSubAuthorities)];
                result[0] = 'S';
                result[1] = '-';
                // The revision is written as a fixed 1, which is the only revision the parser
                // accepts.
                result[2] = '1';
                result[3] = '-';

                var currentIdx = 4;
                ((ulong)_identifierAuthority).TryFormat(result.Slice(currentIdx), out var numCharsWritten);
                currentIdx += numCharsWritten;

                foreach (var value in _subAuthorities)
                {
                    result[currentIdx] = '-';
                    currentIdx++;
                    ((uint)value).TryFormat(result.Slice(currentIdx), out numCharsWritten);
                    currentIdx += numCharsWritten;
                }

                _sddlForm = result.Slice(0, currentIdx).ToString();
                return _sddlForm;
            }

            /// <summary>
            /// Parses the SID immediately; offset is the index of the revision byte within
            /// binaryForm.
            /// </summary>
            public SimpleSecurityIdentifier(byte[] binaryForm, int offset)
            {
                ArgumentNullException.ThrowIfNull(binaryForm, nameof(binaryForm));

                CreateFromBinaryForm(binaryForm, offset);
            }
        }
    }
}
